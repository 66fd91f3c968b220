using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Drives the program's dialogs in this process: their controls and handlers, the message boxes
/// they open answered in turn, and the data folder in a temporary XDG_CONFIG_HOME.
/// </summary>
public sealed class FormDriver : IDisposable
{
    private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
    public readonly List<string> Messages = new List<string>();
    private readonly Queue<DialogResult> answers = new Queue<DialogResult>();
    /// <summary>
    /// The text typed into the next input dialogs, in order.
    /// </summary>
    public readonly Queue<string> Typed = new Queue<string>();
    /// <summary>
    /// What answers the next file and folder dialogs, in order.
    /// </summary>
    public readonly Queue<Action<Form>> CommonDialogs = new Queue<Action<Form>>();
    private readonly Timer timer = new Timer();
    public readonly string Config = Path.Combine(Path.GetTempPath(), "sybevan-" + Guid.NewGuid().ToString("N"));

    public FormDriver()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Config);
        EsyGlobalization.WinFormGlobalizator.Path = RunningProgram.RepoFile("SybeVan/data/language");
        timer.Interval = 50;
        timer.Tick += Answer;
        timer.Start();
    }

    public string UserProfiles
    {
        get { return Path.Combine(Config, "Elmevia", "SybeVan", "data", "UserProfiles.aml2"); }
    }

    /// <summary>
    /// The answers given to the next message boxes and input dialogs, in order; OK after them.
    /// </summary>
    public void Answers(params DialogResult[] results)
    {
        foreach (DialogResult result in results) answers.Enqueue(result);
    }

    private void Answer(object sender, EventArgs e)
    {
        foreach (Form form in new ArrayList(Application.OpenForms))
        {
            if (form.GetType().Name == "DialogForm" && form.Visible && CommonDialogs.Count > 0) CommonDialogs.Dequeue()(form);
            bool messageBox = form.GetType().Name == "MessageBoxForm";
            if (!messageBox && form.GetType() != typeof(Form)) continue;
            if (messageBox) Messages.Add((string)form.GetType().GetField("msgbox_text", Members).GetValue(form));
            foreach (Control control in form.Controls)
                if (!messageBox && control is TextBox && Typed.Count > 0) control.Text = Typed.Dequeue();
            form.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
        }
    }

    /// <summary>
    /// A profile file's text with the white space between its elements taken out.
    /// </summary>
    public static string Text(string file)
    {
        return System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file), ">\\s+<", "><");
    }

    public static T Get<T>(object form, string field)
    {
        return (T)form.GetType().GetField(field, Members).GetValue(form);
    }

    public static object Call(object form, string method, params object[] arguments)
    {
        try
        {
            return form.GetType().GetMethod(method, Members).Invoke(form, arguments);
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException;
        }
    }

    public static void Click(object form, string handler)
    {
        Call(form, handler, null, EventArgs.Empty);
    }

    /// <summary>
    /// Opens a file through a file dialog as its Open button does.
    /// </summary>
    public void OpenFile(FileDialog dialog, string file)
    {
        CommonDialogs.Enqueue(form =>
        {
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Members).GetValue(dialog)).Text = file;
            typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Members).Invoke(dialog, new object[] { null, EventArgs.Empty });
        });
    }

    public void Dispose()
    {
        timer.Stop();
        timer.Dispose();
        if (Directory.Exists(Config)) Directory.Delete(Config, true);
    }
}
