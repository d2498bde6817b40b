using Microsoft.Phone.Controls;

namespace SuperTimer2
{
    /// <summary>
    /// Questions and answers about the app; opened from the about page.
    /// </summary>
    public partial class faq : PhoneApplicationPage
    {
        public faq()
        {
            InitializeComponent();
        }
    }
}
