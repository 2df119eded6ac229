using System;
using System.Collections.Generic;
using Aldetix.Hoi3.Art.Filters2;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using App;
using App.Units;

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
            // The window opens a save as it starts and asks for the country.
            Answer("ARD");
            Form.Show();
            Application.DoEvents();
        }
        return Form;
    }

    /// <summary>
    /// Starts the window and opens the stand-in save (or a copy of it), choosing the country in the dialog that
    /// asks. A save opened again keeps the country shown, without asking: another country is chosen after it.
    /// </summary>
    internal static MainForm Open(string country, string save = null)
    {
        Start();
        // Tests may have left another filter set loaded: each opening starts from the default one.
        List<Filter> filters;
        FilterFactory.createDefaultFilters(out filters);
        FilterManager.Filters = filters;
        if (Get<Country>("country") == null)
            Answer(country);
        Call("OpenFile", save ?? StandIn.Save);
        if (Get<Country>("country").CountryTag != country)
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

    /// <summary>Changes settings as the settings dialog (BtnSettings) does, in place, and closes it with OK.</summary>
    internal static void ChangeSettings(Action<AppSettings> change)
    {
        change(AppSettings.Settings);
        Answer(null);
        Call("OpenSettingsClick", null, EventArgs.Empty);
    }

    /// <summary>Answers the next modal dialog with OK (or result), after choosing item in its list (or drop-down list, by the text shown), or typing it in its first text box.</summary>
    internal static Timer Answer(string item, DialogResult result = DialogResult.OK)
    {
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
            if (dialog == null)
                return;
            timer.Stop();
            ListBox list = dialog.Controls.OfType<ListBox>().FirstOrDefault();
            ComboBox box = dialog.Controls.OfType<ComboBox>().FirstOrDefault();
            if (list != null && item != null)
                list.SelectedItem = item;
            else if (box != null && item != null)
                box.SelectedIndex = box.FindStringExact(item);
            else if (item != null)
                dialog.Controls.OfType<TextBox>().First().Text = item;
            dialog.DialogResult = result;
        };
        timer.Start();
        return timer;
    }
}
