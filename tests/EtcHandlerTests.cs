/*
 * Checks that EtcHandler.LoadOrCreate writes the given default to etc/<name>.json when that file
 * is missing, and that once the file exists its contents are returned instead.
 */
using GarreMex.SMS;

using Xunit;

namespace GarreMex.SMS.Tests;

public class EtcHandlerTests
	{
	public class Settings {
		public SmsStatus Status { get; set; }
		public string Note { get; set; } = "";
		}

	[Fact]
	public void MissingFileIsWrittenFromTheDefaultAndAnExistingFileReplacesIt() {
		// The file sits in an etc folder beside the build folder. It is deleted first, so the
		// first call is sure to find nothing.
		var file = Path.GetFullPath( Path.Combine( AppContext.BaseDirectory, "..", "etc", "EtcHandlerTest.json" ) );
		if( File.Exists( file ) ) {
			File.Delete( file );
			}

		var created = EtcHandler<Settings>.LoadOrCreate( "EtcHandlerTest", new Settings { Status = SmsStatus.Delivered, Note = "default" } );
		Assert.Equal( SmsStatus.Delivered, created.Status );
		Assert.Contains( "\"Delivered\"", File.ReadAllText( file ) );

		File.WriteAllText( file, "{ \"Status\": \"Failed\" }" );
		var loaded = EtcHandler<Settings>.LoadOrCreate( "EtcHandlerTest", new Settings { Status = SmsStatus.Delivered, Note = "default" } );
		Assert.Equal( SmsStatus.Failed, loaded.Status );
		// Note comes back empty, not "default": the file's values are not merged over the default.
		Assert.Equal( "", loaded.Note );
		}
	}
