using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms share one X display and message loop, so their tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives a shown form the way a person would: by its controls' names, pumping its messages.
/// </summary>
internal static class FormDriver
{
	public static T Control<T>(Form form, string name) where T : Control
	{
		return (T)form.Controls.Find(name, true).Single();
	}

	public static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}

	public static void Click(Form form, string name)
	{
		Control<Button>(form, name).PerformClick();
	}

	/// <summary>
	/// The text of each message box that the last PumpUntil closed.
	/// </summary>
	public static readonly List<string> ShownMessages = new List<string>();

	/// <summary>
	/// Pumps messages until the condition holds; message boxes that open meanwhile are closed.
	/// </summary>
	public static void PumpUntil(Func<bool> done)
	{
		ShownMessages.Clear();
		using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer())
		{
			closer.Interval = 50;
			closer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
				{
					ShownMessages.Add(string.Join("\n", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box))));
					box.Close();
				}
			};
			closer.Start();
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.ElapsedMilliseconds < 15000, "timed out");
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}
	}
}
