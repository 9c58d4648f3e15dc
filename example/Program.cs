using System;
using System.Threading;
using DeviceSupport;
using Microsoft.Win32;

// Does the host's part: writes one render endpoint into the registry as Windows does, asks
// AudioSupport about it, then changes its APO key and its state under an AudioNotify.
static class Program
{
	static void Main( string[] args )
	{
		string endpoint_guid = "{5a6f1c0e-2b7d-4e83-9c41-0d8e6a3b7f12}";
		string apo_path = "Software\\Example Audio\\APO\\Speakers";
		using ( RegistryKey properties_key = Registry.LocalMachine.CreateSubKey( "Software\\Microsoft\\Windows\\CurrentVersion\\MMDevices\\Audio\\Render\\" + endpoint_guid + "\\Properties" ) ) {
			properties_key.SetValue( "{7A8B74C8-FA66-4460-8542-D6119C59E9D4},0", apo_path );
			properties_key.SetValue( "{B3F8FA53-0004-438E-9003-51A46E139BFC},2", "{1}.HDAUDIO\\FUNC_01&VEN_1234&DEV_0001" );
		}
		Registry.LocalMachine.CreateSubKey( apo_path ).Close();

		using ( AudioSupport audio_support = new AudioSupport() ) {
			Console.WriteLine( audio_support.GetEndpointGuidFromAPOEndpoint( apo_path ) );
			foreach ( string vendor_id in args )
				Console.WriteLine( vendor_id + ": " + audio_support.IsVendorID( apo_path, vendor_id ) );
		}

		AutoResetEvent notice = new AutoResetEvent( false );
		using ( AudioNotify audio_notify = new AudioNotify( apo_path, state => { Console.WriteLine( state == null ? "registry changed" : state.ToString() ); notice.Set(); } ) ) {
			// The notification threads arm themselves a moment after the constructor.
			Thread.Sleep( 1000 );
			using ( RegistryKey apo_key = Registry.LocalMachine.CreateSubKey( apo_path ) )
				apo_key.SetValue( "Enabled", 1 );
			notice.WaitOne( 5000 );
			MMDeviceEnumerator.SetDeviceState( "{0.0.0.00000000}." + endpoint_guid, 0x8 );
			MMDeviceEnumerator.SetDeviceState( "{0.0.0.00000000}." + endpoint_guid, 0x1 );
		}
	}
}
