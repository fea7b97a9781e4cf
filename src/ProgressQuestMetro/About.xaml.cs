/*
 * Shows the About page; tapping its feedback text opens the phone's email composer with the
 * recipient and a placeholder subject already filled in, leaving the user to edit and send the
 * message.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace ProgressQuestMetro
{
    public partial class About : PhoneApplicationPage
    {
        // Constructor
        public About()
        {
            InitializeComponent();
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var email = new EmailComposeTask();
            email.To = "feedback@mail.example";
            email.Subject = "[PQ] Your subject here";
            email.Show();
        }
    }
}
