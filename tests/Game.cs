using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PDASudoku.Tests
{
	/// <summary>
	/// Starts Form1 as Main does, on a copy of the shipped data in a folder of its own, and reaches
	/// its private handlers by reflection.
	/// </summary>
	public class Game : IDisposable
	{
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		public readonly string Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		public Form1 Form;

		public Game()
		{
			Directory.CreateDirectory(Dir);
			foreach (string file in new[] { "easy.brd", "medium.brd", "hard.brd", "save.ini" })
			{
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(Dir, file));
			}
			Form1.DirPath = Dir + Path.DirectorySeparatorChar;
			Form1.customCount = 0;
			Start();
		}

		public void Start()
		{
			Form = new Form1();
			Form.Show();
		}

		public VisualBoard Board => Get<VisualBoard>("vBoard");

		public T Get<T>(string field) => (T)typeof(Form1).GetField(field, Private).GetValue(Form);

		public void Call(string handler, object sender = null) =>
			typeof(Form1).GetMethod(handler, Private).Invoke(Form, new[] { sender, EventArgs.Empty });

		/// <summary>A tap in the middle of a cell, numbered 0 to 80 row by row.</summary>
		public void Tap(int cell) =>
			typeof(VisualBoard).GetMethod("OnMouseDown", Private).Invoke(Board,
				new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell % 9 * 26 + 13, cell / 9 * 26 + 13, 0) });

		public void Put(int cell, int no)
		{
			Board.SelectedNo = no;
			Tap(cell);
		}

		/// <summary>Load, a level and a number in the load panel, then Get.</summary>
		public void Load(string level, int no)
		{
			Call("menuLoad_Click");
			Get<ComboBox>("comboBox1").SelectedItem = level;
			Get<NumericUpDown>("numericUpDown1").Value = no;
			Call("btnGetCancel_Click", Get<Button>("btnGet"));
		}

		/// <summary>Board no of a board file as its 81 digits, or null.</summary>
		public string Brd(string file, int no)
		{
			try
			{
				string[] lines = File.ReadAllLines(Path.Combine(Dir, file));
				int at = Array.IndexOf(lines, no + ":");
				return at == -1 ? null : string.Concat(lines.Skip(at + 1).Take(9));
			}
			catch (IOException)
			{
				return null;
			}
		}

		/// <summary>Waits for the worker thread that Form1 starts to save a custom board.</summary>
		public void WaitFor(Func<bool> saved)
		{
			for (int i = 0; i < 100 && !saved(); i++)
			{
				Thread.Sleep(50);
			}
			Assert.True(saved());
		}

		public void Dispose()
		{
			Form.Dispose();
			Directory.Delete(Dir, true);
		}
	}
}
