using System;
using System.Collections.Concurrent;
using DeviceSupport;
using Microsoft.Win32;
using Xunit;

public class AudioNotifyTests
{
	// The threads arm themselves a moment after the constructor, so act is repeated until a
	// notice comes, for at most 10 s.
	static EndpointDeviceState? FirstNotice( BlockingCollection<EndpointDeviceState?> notices, Action act )
	{
		EndpointDeviceState? state;
		for ( int i = 0; i < 50; i++ ) {
			act();
			if ( notices.TryTake( out state, 200 ) )
				return state;
		}
		throw new TimeoutException();
	}

	static void SetValue( string reg_path )
	{
		using ( RegistryKey reg_key = Registry.LocalMachine.CreateSubKey( reg_path ) )
			reg_key.SetValue( "Level", Environment.TickCount );
	}

	[Fact]
	public void RegistryNotice_ComesForChangesUnderItsKeyOnly()
	{
		// The keys exist before the AudioNotify is built, because opening a missing key's folder
		// returns 2 and then no registry notice comes at all.
		SetValue( "Software\\Notify Test\\Other" );
		SetValue( "Software\\Notify Test\\APO\\Sub" );
		BlockingCollection<EndpointDeviceState?> notices = new BlockingCollection<EndpointDeviceState?>();
		AudioNotify audio_notify = new AudioNotify( "Software\\Notify Test\\APO", notices.Add );
		Assert.Null( FirstNotice( notices, () => SetValue( "Software\\Notify Test\\APO\\Sub" ) ) );
		// Late or repeated notices from the retried writes are drained, so the assertion below
		// sees only new ones.
		System.Threading.Thread.Sleep( 500 );
		while ( notices.TryTake( out _ ) ) {
		}

		// Neither another key nor a device counts; the path has no endpoint.
		SetValue( "Software\\Notify Test\\Other" );
		MMDeviceEnumerator.SetDeviceState( "{0.0.0.00000000}.{A4000000-0000-0000-0000-000000000001}", 0x8 );
		Assert.False( notices.TryTake( out _, 1000 ) );
		// The second Dispose must not throw.
		audio_notify.Dispose();
		audio_notify.Dispose();

		// Where the key is missing no notice comes, and nothing throws.
		new AudioNotify( "Software\\Notify Test\\Missing", notices.Add ).Dispose();
	}

	[Fact]
	public void HeadsetNotice_ComesForItsEndpointUntilDispose()
	{
		string device_id = "{0.0.0.00000000}.{A4000000-0000-0000-0000-000000000001}";
		// The endpoint's APO path property names this path, so its guid is found inside device_id.
		AudioSupportTests.WriteEndpoint( "{A4000000-0000-0000-0000-000000000001}", AudioSupportTests.ApoPathProperty, "Software\\Headset Test\\APO" );
		SetValue( "Software\\Headset Test\\APO" );
		BlockingCollection<EndpointDeviceState?> notices = new BlockingCollection<EndpointDeviceState?>();
		AudioNotify audio_notify = new AudioNotify( "Software\\Headset Test\\APO", notices.Add );
		// 0x8 is retried until the enumerator registration is in place.
		Assert.Equal( EndpointDeviceState.STATE_UNPLUGGED, FirstNotice( notices, () => MMDeviceEnumerator.SetDeviceState( device_id, 0x8 ) ) );
		MMDeviceEnumerator.SetDeviceState( device_id, 0x1 );
		MMDeviceEnumerator.SetDeviceState( device_id, 0x2 );
		MMDeviceEnumerator.SetDeviceState( device_id, 0x4 );
		MMDeviceEnumerator.SetDeviceState( "{0.0.0.00000000}.{A4000000-0000-0000-0000-000000000002}", 0x8 );
		audio_notify.Dispose();
		MMDeviceEnumerator.SetDeviceState( device_id, 0x8 );
		// SetDeviceState calls the client before it returns, so no wait is needed. 0x1, 0x2 and
		// 0x4 map in order to these states, while the other device and the call after Dispose add
		// nothing.
		Assert.Equal( new EndpointDeviceState?[] { EndpointDeviceState.STATE_ACTIVE, EndpointDeviceState.STATE_DISABLED, EndpointDeviceState.STATE_NOTPRESENT }, notices.ToArray() );
	}
}
