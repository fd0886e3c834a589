// Stand-in for the ACL class library (ACL.Sys, ACL.Net, ACL.UI.Web), which no registry serves:
// only the members that GarreMex.SMS and its callers use, written from those callers.

using System.Reflection;

namespace ACL.Sys {

	public static class Tools {
		/// <summary>The folder of the running program.</summary>
		public static string ExeDirectory => AppContext.BaseDirectory;
		}

	public static class PluginFactory {
		/// <summary>
		/// Loads the assembly at path and creates one instance of each public, non-abstract type in
		/// it that derives from T and has a parameterless constructor.
		/// </summary>
		public static T[] CreateAllFromAssembly<T>( string path ) {
			return Assembly.LoadFrom( path ).GetExportedTypes()
				.Where( type => !type.IsAbstract && typeof( T ).IsAssignableFrom( type ) && type.GetConstructor( Type.EmptyTypes ) != null )
				.Select( type => (T)Activator.CreateInstance( type )! )
				.ToArray();
			}
		}
	}

namespace ACL.Net {

	/// <summary>FullRequestLine is the request's target: its path and query string.</summary>
	public class HttpRequest( string fullRequestLine ) {
		public string FullRequestLine { get; } = fullRequestLine;
		}

	public class HttpResponse( string text ) {
		public string Text { get; } = text;
		public bool CloseSocket { get; set; }
		}
	}

namespace ACL.UI.Web {

	public class HttpHandlerArgs( ACL.Net.HttpRequest request ) {
		public ACL.Net.HttpRequest Request { get; } = request;
		public ACL.Net.HttpResponse? Response { get; set; }
		}
	}
