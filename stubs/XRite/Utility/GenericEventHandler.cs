// Stand-in for the maker's XRite utility library: the parameterless event delegate.
namespace XRite.Utility
{
	public delegate void GenericEventHandler();
}
