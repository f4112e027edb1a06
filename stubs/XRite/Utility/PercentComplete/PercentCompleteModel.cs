// Stand-in for the maker's XRite utility library: progress reported by long operations.
namespace XRite.Utility.PercentComplete
{
	public delegate void PercentCompleteChanged(string strInformation, int iPercent);

	public class PercentCompleteModel
	{
		public event PercentCompleteChanged ePercentCompleteChanged;

		public void UpdateCompleteState(string strInformation, int iPercent)
		{
			PercentCompleteChanged handler = ePercentCompleteChanged;
			if (handler != null)
				handler(strInformation, iPercent);
		}

		public void ResetCompleteState()
		{
			UpdateCompleteState("", 0);
		}
	}
}
