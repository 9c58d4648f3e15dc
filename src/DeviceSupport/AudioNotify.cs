/*
 * Runs two worker threads, each started with this instance as its argument through a static
 * trampoline that casts it back and calls RegNotifyThread or HeadsetNotifyThread. Teardown sets
 * the shared stop event and then joins both threads. Disposal, whether explicit or from the
 * finalizer, calls ShutdownNotifications and then releases the owned AudioSupport and the stop
 * event.
 */
using System;
using System.Threading;

namespace DeviceSupport
{
	public unsafe partial class AudioNotify : IDisposable
	{
		private bool m_RegisteredWithMMDeviceEnumerator;
		private NotificationClient* m_NotifyClient;
		private NotificationCallback m_Callback;
		private string m_RegPath;
		private AudioSupport m_AudioSupport;
		private Thread m_HeadsetNotifyThread;
		private Thread m_RegNotifyThread;
		private ManualResetEvent m_StopThreadEvent;

		~AudioNotify()
		{
			Dispose(false);
		}

		public string RegistryPath
		{
			get { return m_RegPath; }
		}

		//---------------------------------------------------------------------------
		private void SetupHeadsetDetection()
		{
			m_HeadsetNotifyThread = new Thread( new ParameterizedThreadStart( sHeadsetNotifyThread ) );
			m_HeadsetNotifyThread.Start(this);
		}

		private void SetupRegistryNotification()
		{
			m_RegNotifyThread = new Thread( new ParameterizedThreadStart( sRegNotifyThread ) );

			m_RegNotifyThread.Start( this );
		}

		private void TeardownRegistryNotification()
		{
			// The event is set before either Join, so it is already raised while this thread
			// blocks; a thread field still null is skipped.
			m_StopThreadEvent.Set();
			if ( m_RegNotifyThread != null )
				m_RegNotifyThread.Join();

			if ( m_HeadsetNotifyThread != null )
				m_HeadsetNotifyThread.Join();
		}

		private static void sRegNotifyThread( object obj )
		{
			( ( AudioNotify )obj ).RegNotifyThread();
		}

		private static void sHeadsetNotifyThread( object obj )
		{
			( ( AudioNotify )obj ).HeadsetNotifyThread();
		}
		//---------------------------------------------------------------------------

		protected virtual void Dispose(bool disposing)
		{
			// ShutdownNotifications runs while the stop event and AudioSupport still exist, and
			// the finalizer path runs the same steps; nulling each field makes a repeated call
			// skip that release.
			ShutdownNotifications();

			if (m_AudioSupport != null) {
				m_AudioSupport.Dispose();
				m_AudioSupport = null;
			}

			if (m_StopThreadEvent != null) {
				m_StopThreadEvent.Dispose();
				m_StopThreadEvent = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
