using System.ComponentModel;
using Galdadex.Host;
using Xamarin.Forms;
using Xunit;

namespace Galdadex.Tests.Host
{
    // Scaffold for the phone stand-in: a tiny app built in code, driven the way the real App will be.
    public class HostTests
    {
        class Form : INotifyPropertyChanged
        {
            string _name;
            public event PropertyChangedEventHandler PropertyChanged;
            public string Name { get => _name; set { _name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); Go.ChangeCanExecute(); } }
            public Command Go { get; set; }
        }

        class TinyApp : Application
        {
            public TinyApp()
            {
                var form = new Form();
                var entry = new Entry { Placeholder = "Name" };
                entry.SetBinding(Entry.TextProperty, nameof(Form.Name));
                var button = new Button { Text = "Go" };
                button.SetBinding(Button.CommandProperty, nameof(Form.Go));
                var first = new ContentPage { Title = "First", Content = new StackLayout { Children = { entry, button } } };
                form.Go = new Command(async () =>
                {
                    if (await first.DisplayAlert("Hello", "Go on, " + form.Name + "?", "Yes", "No"))
                        await first.Navigation.PushAsync(new ContentPage { Title = "Second", Content = new Label { Text = "Hi " + form.Name } });
                }, () => !string.IsNullOrEmpty(form.Name));
                first.BindingContext = form;
                MainPage = new NavigationPage(first);
            }
        }

        [Fact]
        public void TypesTapsAnswersAndGoesBack()
        {
            using var host = Galdadex.Host.Host.Start(() => new TinyApp());
            Assert.Contains("button: Go (disabled)", host.Screen());

            host.Type("Name", "Bob");
            host.Tap("Go");
            Assert.Contains("-- alert: Hello --", host.Screen());

            host.Answer("ok");
            Assert.Equal("Second", host.VisiblePage.Title);
            Assert.Contains("label: Hi Bob", host.Screen());

            host.Back();
            Assert.Equal("First", host.VisiblePage.Title);
            Assert.Contains("entry: Bob", host.Screen());
        }
    }
}
