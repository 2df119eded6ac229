using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using App;

/// <summary>The program's main window, started and driven as a user does, for the tests that need it.</summary>
static class MainWindow
{
    internal static MainForm Form;
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

    /// <summary>Starts the window once: settings, the stand-in game's assets and the filter sets.</summary>
    internal static MainForm Start()
    {
        if (Form == null)
        {
            Form = new MainForm();
            PathSettings.Settings.LastRootPath = StandIn.Game;
            PathSettings.Settings.LastModFile = "";
            AppSettings.Settings.CheckForUpdate = YesNoOption.No;
            Form.Show();
            Application.DoEvents();
        }
        return Form;
    }

    /// <summary>Starts the window and opens the stand-in save, choosing the country in the dialog that asks.</summary>
    internal static MainForm Open(string country)
    {
        Start();
        Timer answer = Answer(country);
        Call("OpenFile", StandIn.Save);
        // With a country already shown OpenFile asks nothing and shows it again: the answer must
        // not go to a later dialog, and another country is chosen as a user does.
        answer.Stop();
        if (Get<App.Units.Country>("formation").CountryTag != country)
        {
            Answer(country);
            Call("selectCountry");
        }
        return Form;
    }

    internal static object Call(string method, params object[] args)
    {
        return typeof(MainForm).GetMethods(Any).Single(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(Form, args);
    }

    internal static T Get<T>(string field)
    {
        return (T)typeof(MainForm).GetField(field, Any).GetValue(Form);
    }

    /// <summary>Answers the next modal dialog with OK, after choosing item in its list when there is one.</summary>
    internal static Timer Answer(string item)
    {
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
            if (dialog == null)
                return;
            timer.Stop();
            ListBox list = dialog.Controls.OfType<ListBox>().FirstOrDefault();
            if (list != null && item != null)
                list.SelectedItem = item;
            dialog.DialogResult = DialogResult.OK;
        };
        timer.Start();
        return timer;
    }
}
