/*
 * Covers signing in and out, the stored sign-in read at start, the home page with its accounts
 * popup, and the warning shown while offline. Alerts and page changes are read from Phone.Output
 * after a mark taken just before the step. The stored sign-in is either written by the app, with
 * remember ticked, or written straight into the properties file. The connection test drives the
 * stub's static CrossConnectivity.Current, whose reported state outlives the test, so it puts the
 * connection back in a finally block.
 */
using System.IO;
using System.Linq;
using ElvoVan.ViewModels;
using ElvoVan.Views;
using Plugin.Connectivity;
using Xunit;

namespace ElvoVan.Tests
{
    public class SignInTests : AppTest
    {
        /// <summary>
        /// The full output line that a failed sign-in alert must produce.
        /// </summary>
        const string SignInFailed = "alert: فشل تسجيل الدخول: من فضلك قم بإدخال بريد الكتروني صحيح ورقم سري صحيح";

        [Fact]
        public void Start_WithoutStoredSignIn_ShowsLoginPage()
        {
            Start();
            WaitForPage<LoginPage>();
        }

        [Fact]
        public void Start_WithStoredSignIn_SignsInByItself()
        {
            Start();
            SignIn(Email, Password, remember: true);
            WaitForPage<AboutPage>();

            // Restart keeps the properties file, so the factory name appears without a second
            // sign-in.
            Restart();
            WaitForText("مصنع النيل للنسيج");
        }

        [Fact]
        public void Start_WithStoredSignInThatTheServerRefuses_ShowsLoginPage()
        {
            // Doubled braces in the interpolated string give literal JSON braces. The stored
            // password differs from the one the tests sign in with, so the server's login answers
            // Unauthorized.
            File.WriteAllText(PropertiesFile, $"{{\"UserIdM\":\"u1\",\"EmailM\":\"{Email}\",\"PasswordM\":\"changed\",\"RemeberMeM\":true}}");
            int mark = Phone.Output.Count;
            Start();
            WaitForPage<LoginPage>();
            // The output must also show a page named Main, with an empty title, opened before the
            // login page.
            Assert.Contains("page: Main \"\"", OutputSince(mark));
        }

        [Fact]
        public void SignIn_WrongPasswordOrEmptyField_ShowsAlertAndStays()
        {
            Start();
            int mark = Phone.Output.Count;
            SignIn(Email, "wrong");
            WaitFor(() => OutputSince(mark).Contains(SignInFailed));
            SignIn("", Password);
            // Counted from the same mark, a count of two shows that the empty field raised its own
            // alert, not just the earlier one.
            WaitFor(() => OutputSince(mark).Count(line => line == SignInFailed) == 2);
            Assert.IsType<LoginPage>(Phone.CurrentPage);
        }

        [Fact]
        public void SignOut_ClearsStoredSignIn_AndNextStartShowsLoginPage()
        {
            Start();
            SignIn(Email, Password, remember: true);
            WaitForPage<AboutPage>();

            Phone.Tap("تسجيل الخروج");
            WaitForPage<LoginPage>();
            Restart();
            WaitForPage<LoginPage>();
        }

        [Fact]
        public void Home_ShowsTheFactory_AndPullLoadsAgain()
        {
            StartSignedIn();
            var home = ViewModel<AboutViewModel>();
            Assert.Equal(("info@nile-textile.example", 120.5m, 500m), (home.Email, home.Payment, home.AllPayment));
            Assert.Contains("[image]", Phone.Screen());

            // Clearing the name first means the name seen after Pull can only come from a new
            // load.
            Phone.Invoke(() => home.Name = null);
            Phone.Pull();
            WaitForText("مصنع النيل للنسيج");
        }

        [Fact]
        public void Home_OfAUserWhoseFactoryIsGone_SignsOutWithTheAlert()
        {
            Start();
            int mark = Phone.Output.Count;
            // The server's by-user route answers NotFound when no factory has the user's
            // FactoryId. The app reaches the home page, then returns to the login page with the
            // same alert.
            SignIn("omar@closed-factory.example", "closed2026");
            WaitFor(() => OutputSince(mark).Contains(SignInFailed) && Phone.CurrentPage is LoginPage);
            Assert.Contains("page: AboutPage \"الصفحة الرئيسية\"", OutputSince(mark));
        }

        [Fact]
        public void AccountsPopup_ShowsRemainingPaidAndTotal_AndCloses()
        {
            StartSignedIn();

            Phone.Tap("الحسابات");
            Assert.IsType<PaymentPage>(Phone.Invoke(() => Phone.Front));
            // The first screen line is skipped. The paid amount is the total minus the remaining
            // amount: 500 minus 120.5 gives 379.5.
            Assert.Equal(new[] { "الحساب المتبقي", "120.5", "الحساب المدفوع ", "379.5", "الحساب الكلي ", "500" }, Phone.Screen().Skip(1).Take(6));

            Phone.Tap("اغلاق");
            Assert.IsType<AboutPage>(Phone.Invoke(() => Phone.Front));
        }

        [Fact]
        public void ConnectionWarning_ShowsOneAlertWhileOffline_AndClearsWhenConnected()
        {
            const string Warning = "تحقق من وجود إتصال بالانترنت";
            StartSignedIn();
            OpenTrips();
            Phone.Go("..");
            Phone.Tap("الخطوط لخاصة بالشركة");
            WaitForPage<LinesPage>();
            int mark = Phone.Output.Count;
            try
            {
                // Only the shown page's view model warns, not the home page's nor a closed page's.
                CrossConnectivity.Current.ReportChange(false);
                // Assert.Single fails on a second alert too, not only on a different one.
                Assert.Single(OutputSince(mark), "alert: الاتصال بالانترنت: " + Warning);
                Phone.Go("..");
                // Back on the home page, the warning shows as text rather than as an alert.
                WaitForText(Warning);

                // A view model made while offline warns at once.
                Phone.Tap("الخطوط لخاصة بالشركة");
                WaitForPage<LinesPage>();
                Assert.Equal(Warning, ViewModel<LinesViewModel>().Conn);
                Phone.Go("..");
                WaitForPage<AboutPage>();
            }
            finally
            {
                // The stub keeps the reported state in place of the machine's, so leaving it false
                // would keep every later test offline.
                CrossConnectivity.Current.ReportChange(true);
            }
            // Reconnecting must clear the warning text from the home page.
            WaitFor(() => !Phone.Screen().Contains(Warning));
        }
    }
}
