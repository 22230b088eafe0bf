/*
 * Lets a tester pick a running Aves process. The list is filled with avesnet and avesnet.vshost
 * processes, each item tagged with its Process object. The button stores the selected one in
 * SelectedProcess and closes the dialog with OK. Closing any other way leaves SelectedProcess null
 * and a result other than OK.
 */
using System;
using System.Windows.Forms;
using Braranex.Aves.RemoteTasks.LegacyTools.Stampa.Properties;
using Braranex.Aves.RemoteTasks.LegacyTools.Utils;
using System.Diagnostics;


namespace Braranex.Aves.RemoteTasks.LegacyTools.VisualizzaDoc
{
	public partial class TestForm : Form
	{

		private Process _SelectedProcess = null;

		public TestForm()
		{
			InitializeComponent();			
		}


		public Process SelectedProcess
		{
			get { return _SelectedProcess; }
		}

		private void LoadProcessesList()
		{
			this.ProcsList.Items.Clear();
			foreach (var process in System.Diagnostics.Process.GetProcesses())
			{
				// Names are compared lower-cased, so AvesNet and AVESNET both match; the item text
				// is the process ID.
				if (process.ProcessName.ToLower() == "avesnet")
				{
					var item = this.ProcsList.Items.Add(process.Id.ToString());
					item.Tag = process;
				}
				else if (process.ProcessName.ToLower() == "avesnet.vshost")
				{
					var item = this.ProcsList.Items.Add(process.Id.ToString() + " (Debug su Visual Studio)");
					item.Tag = process;
				}
			}

			if (this.ProcsList.Items.Count > 0)
			{
				this.ProcsList.Items[0].Selected = true;
				this.ProcsList.Focus();
			}
		}

		private void TestForm_Load(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.None;
			this.LoadProcessesList();
		}

		private void UseSelectedAvesBtn_Click(object sender, EventArgs e)
		{
			if (this.ProcsList.SelectedItems.Count == 0)
			{
				BasicMyApp.ShowInfoMessage("Selezionare un processo per continuare");
				return;
			}

			_SelectedProcess = (System.Diagnostics.Process)this.ProcsList.SelectedItems[0].Tag;
			// Setting DialogResult on a modal form closes it, and ShowDialog returns this value.
			this.DialogResult = DialogResult.OK;
		}

		private void UpdateProcsListLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			this.LoadProcessesList();
		}



	}
}
