/*
 * Carries the selected project indices shared by both controllers. It starts as an empty array, so
 * nothing counts as selected before the view reports a selection.
 */
namespace DBat
{
    public class ManageJobsModel
    {
        private int[] m_selectedProjectIndices;
        public int[] SelectedProjectIndices
        {
            get
            {
                return m_selectedProjectIndices;
            }
            set
            {
                m_selectedProjectIndices = value;
            }
        }

        public ManageJobsModel()
        {
            m_selectedProjectIndices = new int[0];
        }
    }
}
