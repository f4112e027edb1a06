// Stand-in for the maker's XRite utility library: the instrument flags set at start-up.
namespace XRite.ColorEnumerations
{
	/// <summary>
	/// Stores the flags; nothing in this program reads them.
	/// </summary>
	public static class CalSpaceTypeUtility
	{
		private static bool m_bIsCapricornOrZoneControl;
		private static bool m_bSpectroEyeEnabled;

		public static void SetIsCapricornOrZoneControl(bool bIsCapricornOrZoneControl)
		{
			m_bIsCapricornOrZoneControl = bIsCapricornOrZoneControl;
		}

		public static void SetSpectroEyeEnabled(bool bEnabled)
		{
			m_bSpectroEyeEnabled = bEnabled;
		}
	}
}
