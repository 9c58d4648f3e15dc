using System.Runtime.InteropServices;

namespace DeviceSupport
{
	/// <summary>
	/// The native client that AudioNotify registers with the device enumerator. Its first field is
	/// the interface, so a NotificationClient* is an IMMNotificationClient*.
	/// </summary>
	internal unsafe struct NotificationClient
	{
		private IMMNotificationClient m_Client;
		internal GCHandle m_AudioNotify;

		// Native code holds only the function pointer, so the delegate is kept alive here.
		private static readonly OnDeviceStateChangedCallback s_OnDeviceStateChanged = OnDeviceStateChanged;

		public NotificationClient( AudioNotify audio_notify )
		{
			m_Client.OnDeviceStateChanged = Marshal.GetFunctionPointerForDelegate( s_OnDeviceStateChanged );
			m_AudioNotify = GCHandle.Alloc( audio_notify );
		}

		//---------------------------------------------------------------------------
		private static int OnDeviceStateChanged( IMMNotificationClient* client, string device_id, uint new_state )
		{
			EndpointDeviceState state;
			switch ( new_state ) {
				case 0x1: state = EndpointDeviceState.STATE_ACTIVE; break;
				case 0x2: state = EndpointDeviceState.STATE_DISABLED; break;
				case 0x4: state = EndpointDeviceState.STATE_NOTPRESENT; break;
				case 0x8: state = EndpointDeviceState.STATE_UNPLUGGED; break;
				default: return 0;
			}
			( ( AudioNotify )( ( NotificationClient* )client )->m_AudioNotify.Target ).OnDeviceStateChanged( device_id, state );
			return 0;
		}
	}
}
