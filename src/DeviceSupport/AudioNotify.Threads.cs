using System;
using System.Runtime.InteropServices;
using System.Threading;
using msclr.interop;

namespace DeviceSupport
{
	/// <summary>
	/// state is null when the APO's registry key changed, else the new state of its endpoint.
	/// </summary>
	public delegate void NotificationCallback( EndpointDeviceState? state );

	public unsafe partial class AudioNotify
	{
		private const int KEY_NOTIFY = 0x0010;
		private const int REG_NOTIFY_CHANGE_NAME = 0x1;
		private const int REG_NOTIFY_CHANGE_LAST_SET = 0x4;

		public AudioNotify( string reg_path, NotificationCallback callback )
		{
			m_RegPath = reg_path;
			m_Callback = callback;
			m_AudioSupport = new AudioSupport();
			m_StopThreadEvent = new ManualResetEvent( false );
			m_NotifyClient = ( NotificationClient* )Marshal.AllocHGlobal( sizeof( NotificationClient ) );
			*m_NotifyClient = new NotificationClient( this );

			SetupRegistryNotification();
			SetupHeadsetDetection();
		}

		//---------------------------------------------------------------------------
		private void RegNotifyThread()
		{
			using ( marshal_context context = new marshal_context() ) {
				char* reg_path;
				context._clean_up_list.AddLast( new UnicodeStringMarshaler( &reg_path, m_RegPath ) );
				IntPtr reg_key;
				// Where the key cannot be opened no registry notice comes.
				if ( Advapi32.RegOpenKeyExW( Advapi32.HKEY_LOCAL_MACHINE, reg_path, 0, KEY_NOTIFY, out reg_key ) != 0 )
					return;
				using ( AutoResetEvent notify_event = new AutoResetEvent( false ) ) {
					WaitHandle[] wait_handles = { m_StopThreadEvent, notify_event };
					while ( Advapi32.RegNotifyChangeKeyValue( reg_key, true, REG_NOTIFY_CHANGE_NAME | REG_NOTIFY_CHANGE_LAST_SET, notify_event, true ) == 0
						&& WaitHandle.WaitAny( wait_handles ) == 1 )
						m_Callback( null );
				}
				Advapi32.RegCloseKey( reg_key );
			}
		}

		private void HeadsetNotifyThread()
		{
			MMDeviceEnumerator device_enumerator = new MMDeviceEnumerator();
			m_RegisteredWithMMDeviceEnumerator = device_enumerator.RegisterEndpointNotificationCallback( ( IMMNotificationClient* )m_NotifyClient ) == 0;
			m_StopThreadEvent.WaitOne();
			if ( m_RegisteredWithMMDeviceEnumerator )
				device_enumerator.UnregisterEndpointNotificationCallback( ( IMMNotificationClient* )m_NotifyClient );
		}

		/// <summary>
		/// Called by m_NotifyClient; only the endpoint of the APO path counts. Windows device ids
		/// read "{0.0.0.00000000}.{endpoint guid}".
		/// </summary>
		internal void OnDeviceStateChanged( string device_id, EndpointDeviceState state )
		{
			string endpoint_guid = m_AudioSupport.GetEndpointGuidFromAPOEndpoint( m_RegPath );
			if ( endpoint_guid != "" && device_id.IndexOf( endpoint_guid, StringComparison.OrdinalIgnoreCase ) != -1 )
				m_Callback( state );
		}

		private void ShutdownNotifications()
		{
			// m_NotifyClient is null after the first call, so a second one does nothing.
			if ( m_NotifyClient == null )
				return;
			TeardownRegistryNotification();
			m_NotifyClient->m_AudioNotify.Free();
			NativeRuntime.Delete( m_NotifyClient );
			m_NotifyClient = null;
		}
		//---------------------------------------------------------------------------
	}
}
