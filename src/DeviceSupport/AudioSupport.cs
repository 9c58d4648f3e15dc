/*
 * Answers questions about render endpoints by reading their Properties keys under the machine-wide
 * MMDevices registry tree. GetEndpointGuidFromAPOEndpoint maps a registry path to the endpoint
 * subkey whose property value equals it. IsVendorID searches endpoint string values for a vendor
 * ID and caches each answer in a two-level map keyed first by path, then by vendor ID. The map is
 * created in the constructor and released by Dispose or the finalizer.
 */
using System;
using System.Security.AccessControl;
using Microsoft.Win32;
using cliext;
using cliext.impl;

namespace DeviceSupport
{
	public class AudioSupport : IDisposable
	{
		private ApoVendorMap vendor_id_map;

		public AudioSupport()
		{
			vendor_id_map = new ApoVendorMap();
		}

		~AudioSupport()
		{
			Dispose(false);
		}

		//---------------------------------------------------------------------------
		public string GetEndpointGuidFromAPOEndpoint( string apo_reg_path )
		{
			// Returned empty when the Render key cannot be opened or no endpoint matches; the loop
			// stops at the first match.
			string endpoint_guid = "";
			RegistryKey render_key = Registry.LocalMachine.OpenSubKey( "Software\\Microsoft\\Windows\\CurrentVersion\\MMDevices\\Audio\\Render", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues | RegistryRights.EnumerateSubKeys );
			if ( render_key != null ) {
				string[] endpoint_names = render_key.GetSubKeyNames();
				foreach ( string endpoint_name in endpoint_names ) {
					RegistryKey properties_key = render_key.OpenSubKey( endpoint_name + "\\Properties", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues );
					if ( properties_key != null ) {
						string default_path = "Software\\NORRELIX Labs\\APO\\" + endpoint_name;
						// An endpoint lacking the named value is compared as a fixed prefix plus
						// its own subkey name, so a path of that form matches even without the
						// property; case is ignored.
						if ( string.Compare( properties_key.GetValue( "{7A8B74C8-FA66-4460-8542-D6119C59E9D4},0", default_path ).ToString(), apo_reg_path, true ) == 0 )
							endpoint_guid = endpoint_name;
						properties_key.Close();
					}
					if ( endpoint_guid != "" )
						break;
				}
				render_key.Close();
			}
			return endpoint_guid;
		}

		public bool IsVendorID( string apo_reg_path, string vendor_id )
		{
			bool is_vendor = false;

			// A miss yields an iterator on the head node, so an iterator built on _Myhead serves
			// as the end marker for this comparison.
			StringMapIterator found = vendor_id_map.find( apo_reg_path );
			StringMapIterator map_end = new StringMapIterator();
			map_end._Mynode = vendor_id_map._Myhead;
			if ( !found.equal_to( ref map_end ) ) {
				VendorIdEntry entry = found._Mynode._Value.second;
				VendorIdSetIterator cached = entry.find( vendor_id );
				VendorIdSetIterator entry_end = new VendorIdSetIterator();
				entry_end._Mynode = entry._Myhead;
				if ( !cached.equal_to( ref entry_end ) )
					return cached._Mynode._Value.second;
			}
			else {
				// An empty entry is inserted here so the store at the end can index into it after
				// the scan.
				vendor_id_map[apo_reg_path] = new VendorIdEntry();
			}

			// Every string value of every endpoint's Properties key is searched, and the first
			// case-insensitive substring hit ends both loops. An empty vendor_id matches any
			// string value, because IndexOf returns 0 for it.
			RegistryKey render_key = Registry.LocalMachine.OpenSubKey( "Software\\Microsoft\\Windows\\CurrentVersion\\MMDevices\\Audio\\Render", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues | RegistryRights.EnumerateSubKeys );
			if ( render_key != null ) {
				string[] endpoint_names = render_key.GetSubKeyNames();
				foreach ( string endpoint_name in endpoint_names ) {
					RegistryKey properties_key = render_key.OpenSubKey( endpoint_name + "\\Properties", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues );
					if ( properties_key != null ) {
						string[] value_names = properties_key.GetValueNames();
						foreach ( string value_name in value_names ) {
							if ( properties_key.GetValueKind( value_name ) == RegistryValueKind.String
								&& properties_key.GetValue( value_name ).ToString().IndexOf( vendor_id, StringComparison.InvariantCultureIgnoreCase ) != -1 ) {
								is_vendor = true;
								break;
							}
						}
						properties_key.Close();
						if ( is_vendor )
							break;
					}
				}
				render_key.Close();
			}

			// False results are cached as well as true ones, so a repeated path and vendor pair
			// skips the registry.
			vendor_id_map[apo_reg_path][vendor_id] = is_vendor;
			return is_vendor;
		}
		//---------------------------------------------------------------------------

		protected virtual void Dispose( bool disposing )
		{
			if ( vendor_id_map != null ) {
				vendor_id_map.Dispose();
				vendor_id_map = null;
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}
}
