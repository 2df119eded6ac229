using System;
using System.Drawing;
using System.Windows.Forms;

namespace App {
	/// <summary>
	/// The progress window shown while assets load and files are saved: a list of messages and a
	/// progress bar. One instance serves the whole program (GetInstance). Messages are kept in the
	/// list whether or not the window is shown; only CenterOnForm shows it.
	/// </summary>
	public class StatusForm : Form {
		/// <summary>Hands a message to a method on the window's thread.</summary>
		internal delegate void StatusMessageHandler(string message);

		private delegate void ProgressHandler(long minimum, long maximum);

		private static readonly object instanceLock = new object();
		private static StatusForm instance;

		// One line a message; LogMessage lines get DoneSuffix when ShowStatus marks them done.
		internal readonly ListBox messageList = new ListBox();
		private readonly ProgressBar progressBar = new ProgressBar();
		internal const string DoneSuffix = " ... done";
		private string prefix = "";
		// Index of the last line added by LogMessage, which ShowStatus(-1) marks; -1 for none.
		private int lastLogged = -1;

		private StatusForm() {
			Text = "Loading ...";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			ClientSize = new Size(420, 260);
			messageList.Dock = DockStyle.Fill;
			messageList.IntegralHeight = false;
			progressBar.Dock = DockStyle.Bottom;
			progressBar.Height = 18;
			Controls.Add(messageList);
			Controls.Add(progressBar);
		}

		internal static StatusForm GetInstance() {
			lock (instanceLock) {
				if (instance == null || instance.IsDisposed) {
					instance = new StatusForm();
				}
				return instance;
			}
		}

		/// <summary>Adds a message (after the current prefix) and returns its index for ShowStatus.</summary>
		internal int LogMessage(string message) {
			if (InvokeRequired) {
				return (int)Invoke(new Func<string, int>(LogMessage), message);
			}
			lastLogged = messageList.Items.Add(prefix + message);
			ShowLastLine();
			return lastLogged;
		}

		/// <summary>Marks the message at index done; -1 marks the last one LogMessage added.</summary>
		internal void ShowStatus(int index) {
			if (InvokeRequired) {
				Invoke(new Action<int>(ShowStatus), index);
				return;
			}
			if (index == -1) {
				index = lastLogged;
			}
			if (index < 0 || index >= messageList.Items.Count) {
				return;
			}
			string line = (string)messageList.Items[index];
			if (!line.EndsWith(DoneSuffix, StringComparison.Ordinal)) {
				messageList.Items[index] = line + DoneSuffix;
			}
			RefreshIfShown();
		}

		/// <summary>Adds an information line that is never marked done.</summary>
		internal void AppendLine(string message) {
			if (InvokeRequired) {
				Invoke(new StatusMessageHandler(AppendLine), message);
				return;
			}
			messageList.Items.Add(prefix + message);
			ShowLastLine();
		}

		internal void ClearMessages() {
			if (InvokeRequired) {
				Invoke(new MethodInvoker(ClearMessages));
				return;
			}
			messageList.Items.Clear();
			lastLogged = -1;
			RefreshIfShown();
		}

		/// <summary>Text put before every following message, e.g. " -> " for the steps of a job.</summary>
		internal void SetPrefix(string text) {
			prefix = text ?? "";
		}

		internal void SetWindowText(string text) {
			if (InvokeRequired) {
				Invoke(new StatusMessageHandler(SetWindowText), text);
				return;
			}
			Text = text;
		}

		/// <summary>Sets the bar's range and puts it at the start; the values are clamped to int.</summary>
		internal void SetProgressRange(long minimum, long maximum) {
			if (InvokeRequired) {
				Invoke(new ProgressHandler(SetProgressRange), minimum, maximum);
				return;
			}
			int low = (int)Math.Max(0L, Math.Min(minimum, int.MaxValue));
			int high = (int)Math.Max(low, Math.Min(maximum, int.MaxValue));
			progressBar.Minimum = 0;
			progressBar.Maximum = high;
			progressBar.Minimum = low;
			progressBar.Value = low;
			RefreshIfShown();
		}

		/// <summary>Advances the bar by one; it stops at the maximum.</summary>
		internal void StepProgress() {
			if (InvokeRequired) {
				Invoke(new MethodInvoker(StepProgress));
				return;
			}
			// Value rather than PerformStep, which refuses a marquee bar.
			SetProgressValue(progressBar.Value + 1);
		}

		/// <summary>Puts the bar at value, kept within the range (a ProgressCallback).</summary>
		internal void SetProgressValue(int value) {
			if (InvokeRequired) {
				Invoke(new Action<int>(SetProgressValue), value);
				return;
			}
			progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(value, progressBar.Maximum));
			RefreshIfShown();
		}

		/// <summary>A moving bar, for steps whose length is not known.</summary>
		internal void SetMarqueeStyle() {
			SetStyle(ProgressBarStyle.Marquee);
		}

		internal void SetContinuousStyle() {
			SetStyle(ProgressBarStyle.Continuous);
		}

		private void SetStyle(ProgressBarStyle style) {
			if (InvokeRequired) {
				Invoke(new Action<ProgressBarStyle>(SetStyle), style);
				return;
			}
			progressBar.Style = style;
		}

		/// <summary>Shows the window centred over owner.</summary>
		internal void CenterOnForm(Form owner) {
			if (InvokeRequired) {
				Invoke(new Action<Form>(CenterOnForm), owner);
				return;
			}
			Rectangle bounds = owner.Bounds;
			Location = new Point(bounds.Left + (bounds.Width - Width) / 2, bounds.Top + (bounds.Height - Height) / 2);
			if (!Visible) {
				Show(owner);
			}
			RefreshIfShown();
		}

		internal void HideStatusWindow() {
			if (InvokeRequired) {
				Invoke(new MethodInvoker(HideStatusWindow));
				return;
			}
			Hide();
		}

		private void ShowLastLine() {
			messageList.TopIndex = Math.Max(0, messageList.Items.Count - 1);
			RefreshIfShown();
		}

		// Loading and saving run on the window thread, so the window is repainted here rather
		// than by the message loop, which does not run until the job ends.
		private void RefreshIfShown() {
			if (Visible) {
				Update();
			}
		}
	}
}
