/*
 * Swaps a number for its override unless the override is blank.
 */
namespace GarreMex.SMS;

public static class Helper
{
	public static string OverridePhoneNumber(this string number, string @override)
	{
		if (string.IsNullOrWhiteSpace(@override)) return number;
		return @override;
	}
}
