/*
 * Checks AudioSupport against endpoint Properties keys written into the Mono registry. An endpoint
 * guid is looked up by its APO path property, or by a path ending in the guid, ignoring case.
 * IsVendorID finds string values only and keeps its first answer for each path and vendor ID.
 */
using DeviceSupport;
using Microsoft.Win32;
using Xunit;

// All tests share the Mono registry's Render key, so they run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class AudioSupportTests
{
	/// <summary>
	/// The value name under which an endpoint stores its APO path, as Program.cs also writes it.
	/// </summary>
	internal const string ApoPathProperty = "{7A8B74C8-FA66-4460-8542-D6119C59E9D4},0";

	// Writes the Properties key of a render endpoint, with values given as name, value, ...
	internal static void WriteEndpoint( string endpoint_guid, params object[] names_and_values )
	{
		// CreateSubKey opens an existing key too, so a later call overwrites values in place.
		using ( RegistryKey properties_key = Registry.LocalMachine.CreateSubKey( "Software\\Microsoft\\Windows\\CurrentVersion\\MMDevices\\Audio\\Render\\" + endpoint_guid + "\\Properties" ) )
			for ( int i = 0; i < names_and_values.Length; i += 2 )
				properties_key.SetValue( ( string )names_and_values[i], names_and_values[i + 1] );
	}

	[Fact]
	public void GetEndpointGuidFromAPOEndpoint_MatchesPropertyOrDefaultPathIgnoringCase()
	{
		WriteEndpoint( "{A1000000-0000-0000-0000-000000000001}", ApoPathProperty, "Software\\Guid Test\\APO\\Speakers" );
		// This endpoint has no APO property, so only the path whose last part is its guid matches
		// it.
		WriteEndpoint( "{A1000000-0000-0000-0000-000000000002}" );
		using ( AudioSupport audio_support = new AudioSupport() ) {
			Assert.Equal( "{A1000000-0000-0000-0000-000000000001}", audio_support.GetEndpointGuidFromAPOEndpoint( "SOFTWARE\\guid test\\apo\\SPEAKERS" ), true );
			Assert.Equal( "{A1000000-0000-0000-0000-000000000002}", audio_support.GetEndpointGuidFromAPOEndpoint( "Software\\NORRELIX Labs\\APO\\{A1000000-0000-0000-0000-000000000002}" ), true );
			// No endpoint names this path, and the answer is the empty string.
			Assert.Equal( "", audio_support.GetEndpointGuidFromAPOEndpoint( "Software\\Guid Test\\APO\\Headphones" ) );
		}
	}

	[Fact]
	public void IsVendorID_FindsStringValuesOnlyIgnoringCase()
	{
		// CompatibleIds is a string array, so the VEN_A2B2 in it is not found.
		WriteEndpoint( "{A2000000-0000-0000-0000-000000000001}", "HardwareId", "{1}.HDAUDIO\\FUNC_01&VEN_A2A2&DEV_0001", "CompatibleIds", new string[] { "VEN_A2B2" } );
		using ( AudioSupport audio_support = new AudioSupport() ) {
			Assert.True( audio_support.IsVendorID( "Software\\Vendor Test\\APO", "ven_a2a2" ) );
			Assert.False( audio_support.IsVendorID( "Software\\Vendor Test\\APO", "VEN_A2B2" ) );
		}
	}

	[Fact]
	public void IsVendorID_KeepsEachPathAndIdApartAfterRegistryChanges()
	{
		WriteEndpoint( "{A3000000-0000-0000-0000-000000000001}", "HardwareId", "VEN_A3M" );
		using ( AudioSupport audio_support = new AudioSupport() ) {
			Assert.True( audio_support.IsVendorID( "m", "VEN_A3M" ) );
			Assert.False( audio_support.IsVendorID( "m", "VEN_A3C" ) );
			Assert.False( audio_support.IsVendorID( "m", "VEN_A3T" ) );
			// The rewrite is seen only by paths not yet asked about.
			WriteEndpoint( "{A3000000-0000-0000-0000-000000000001}", "HardwareId", "VEN_A3C VEN_A3T" );
			Assert.True( audio_support.IsVendorID( "c", "VEN_A3C" ) );
			Assert.False( audio_support.IsVendorID( "t", "VEN_A3M" ) );

			// Every answer is the cached one, though the registry has changed.
			Assert.True( audio_support.IsVendorID( "m", "VEN_A3M" ) );
			// This false was cached before the rewrite added VEN_A3C, so it stays false.
			Assert.False( audio_support.IsVendorID( "m", "VEN_A3C" ) );
			Assert.False( audio_support.IsVendorID( "m", "VEN_A3T" ) );
			Assert.True( audio_support.IsVendorID( "c", "VEN_A3C" ) );
			Assert.False( audio_support.IsVendorID( "t", "VEN_A3M" ) );
		}
	}
}
