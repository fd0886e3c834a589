/*
 * Loads a settings object of type T from a JSON file in an etc folder one level above the
 * executable's directory. It creates the folder when needed and, on first run, writes the supplied
 * default so that later runs read it back.
 */
using ACL.Sys;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System.Diagnostics;

namespace GarreMex.SMS;

public static class EtcHandler<T>
{

	public static T LoadOrCreate( string? fileName = null, T config = default ) {
		// Enums are written and read by name rather than number, so hand-edited files stay
		// readable.
		var converter = new StringEnumConverter();
		var exedir = Tools.ExeDirectory;
		var etc = Path.GetFullPath( Path.Combine( exedir, "..", "etc" ) );
		if( !Directory.Exists( etc ) ) {
			Debug.WriteLine( "create etc dir " + etc );
			Directory.CreateDirectory( etc );
			}

		// Without a name, the file is named after the type's full name, e.g.
		// "GarreMex.SMS.X.json".
		fileName ??= typeof( T ).FullName;
		var configFile = Path.Combine( etc, fileName + ".json" );
		if( !File.Exists( configFile ) ) {
			var setting = JsonConvert.SerializeObject( config, Formatting.Indented, new[] { converter } );
			File.WriteAllText( configFile, setting );
			Debug.WriteLine( "created config file " + configFile );
			}
		else {
			Debug.WriteLine( "load config file " + configFile );
			var setting = File.ReadAllText( configFile );
			config = JsonConvert.DeserializeObject<T>( setting, new[] { converter } )!;
			}
		return config;
		}
	}
