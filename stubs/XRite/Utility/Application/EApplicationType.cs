// Stand-in for the maker's XRite utility library: the applications of the product family.
namespace XRite.Utility.Application
{
	public enum EApplicationType { ATSII, Capricorn, ZoneControl }
}
