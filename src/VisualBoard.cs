using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Text;

namespace PDASudoku
{
	/// <summary>
	/// The 9 x 9 board: draws the givens and the player's numbers, takes taps, reads and writes
	/// the board files and works out the solution from the givens.
	/// </summary>
	public class VisualBoard : Control
	{
		public enum Level { Easy, Medium, Hard, Custom }

		private const int CellSize = 26;
		private int[] fields = new int[81];
		private bool[] given = new bool[81];
		// True while a puzzle is created or edited: every cell takes numbers and no verdict is shown.
		private bool making = false;
		private ResourceManager resources;
		private Font givenFont = new Font("Tahoma", 12F, FontStyle.Bold);
		private Font insertedFont = new Font("Tahoma", 12F, FontStyle.Regular);
		private Pen boxPen = new Pen(Color.Black, 2);

		public int SelectedNo;
		public Label WaitLabel;
		public event EventHandler Changed;

		public VisualBoard(Type formType)
		{
			resources = new ResourceManager(formType);
			this.Location = new Point(2, 2);
			this.Size = new Size(9 * CellSize + 2, 9 * CellSize + 2);
			this.BackColor = Color.White;
		}

		public int BoardNo { get; private set; }

		public Level BoardLevel { get; private set; }

		public int InsertedCount
		{
			get
			{
				int count = 0;
				for (int i = 0; i < 81; i++)
				{
					if (fields[i] != 0 && !given[i])
					{	count++;	}
				}
				return count;
			}
		}

		/// <summary>
		/// Loads board no of the level's file; a number the file does not hold gives an empty board
		/// to be created.
		/// </summary>
		public void LoadNewBoard(int no, Level level)
		{
			List<string> boards = ReadBoards(level);
			string board = no <= boards.Count ? boards[no - 1] : new string('0', 81);
			making = no > boards.Count;
			for (int i = 0; i < 81; i++)
			{
				fields[i] = board[i] - '0';
				given[i] = fields[i] != 0;
			}
			BoardNo = no;
			BoardLevel = level;
			Invalidate();
			if (Changed != null)
			{	Changed(this, EventArgs.Empty);	}
		}

		public string GetFields()
		{
			StringBuilder sb = new StringBuilder();
			foreach (int f in fields)
			{	sb.Append(f);	}
			return sb.ToString();
		}

		public void LoadSavedFields(char[] chars)
		{
			for (int i = 0; i < 81 && i < chars.Length; i++)
			{
				if (!given[i])
				{	fields[i] = chars[i] - '0';	}
			}
			Invalidate();
		}

		public void Hint()
		{
			int[] solution = Solution();
			int i = Array.IndexOf(fields, 0);
			if (solution != null && i != -1)
			{
				fields[i] = solution[i];
				Invalidate();
			}
		}

		/// <summary>
		/// Tells whether every cell holds the solution's number; with removeWrong, entered numbers
		/// that differ from it are emptied. A board with no solution is left as it is.
		/// </summary>
		public bool CheckSolution(bool removeWrong)
		{
			int[] solution = Solution();
			if (solution == null)
			{	return false;	}
			bool right = true;
			for (int i = 0; i < 81; i++)
			{
				if (fields[i] != solution[i])
				{
					right = false;
					if (removeWrong && fields[i] != 0)
					{	fields[i] = 0;	}
				}
			}
			Invalidate();
			return right;
		}

		public void SolveIt()
		{
			WaitLabel.Visible = true;
			WaitLabel.Refresh();
			int[] solution = Solution();
			if (solution != null)
			{	fields = solution;	}
			WaitLabel.Visible = false;
			Invalidate();
		}

		/// <summary>
		/// Reloads the current custom board with its givens open to change.
		/// </summary>
		public void LoadEditBoard()
		{
			LoadNewBoard(BoardNo, Level.Custom);
			given = new bool[81];
			making = true;
		}

		// SaveNewBoard and SaveBoard run on a worker thread: the repaint goes through BeginInvoke.
		public void SaveNewBoard()
		{
			SaveBoard();
		}

		public void SaveBoard()
		{
			List<string> boards = ReadBoards(Level.Custom);
			if (BoardNo > boards.Count)
			{	boards.Add(GetFields());	}
			else
			{	boards[BoardNo - 1] = GetFields();	}
			for (int i = 0; i < 81; i++)
			{	given[i] = fields[i] != 0;	}
			making = false;
			WriteBoards(boards);
			if (IsHandleCreated)
			{	BeginInvoke(new MethodInvoker(Invalidate));	}
		}

		public void DeleteBoard()
		{
			List<string> boards = ReadBoards(Level.Custom);
			boards.RemoveAt(BoardNo - 1);
			WriteBoards(boards);
		}

		private static string FileName(Level level)
		{
			return Form1.DirPath + level.ToString().ToLower() + ".brd";
		}

		/// <summary>
		/// The boards of a level's file in order, each as its 81 digits; a line with a colon starts
		/// the next board.
		/// </summary>
		private static List<string> ReadBoards(Level level)
		{
			List<string> boards = new List<string>();
			if (File.Exists(FileName(level)))
			{
				foreach (string line in File.ReadAllLines(FileName(level)))
				{
					if (line.IndexOf(":") != -1)
					{	boards.Add("");	}
					else if (boards.Count > 0)
					{	boards[boards.Count - 1] += line.Trim();	}
				}
			}
			return boards;
		}

		private static void WriteBoards(List<string> boards)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < boards.Count; i++)
			{
				sb.AppendLine((i + 1) + ":");
				for (int row = 0; row < 9; row++)
				{	sb.AppendLine(boards[i].Substring(row * 9, 9));	}
			}
			File.WriteAllText(FileName(Level.Custom), sb.ToString());
		}

		/// <summary>
		/// The solution worked out from the givens by backtracking, or null when there is none.
		/// </summary>
		private int[] Solution()
		{
			int[] board = new int[81];
			for (int i = 0; i < 81; i++)
			{
				if (given[i])
				{
					if (!Fits(board, i, fields[i]))
					{	return null;	}
					board[i] = fields[i];
				}
			}
			return Solve(board, 0) ? board : null;
		}

		private static bool Solve(int[] board, int pos)
		{
			if (pos == 81)
			{	return true;	}
			if (board[pos] != 0)
			{	return Solve(board, pos + 1);	}
			for (int n = 1; n <= 9; n++)
			{
				if (Fits(board, pos, n))
				{
					board[pos] = n;
					if (Solve(board, pos + 1))
					{	return true;	}
				}
			}
			board[pos] = 0;
			return false;
		}

		private static bool Fits(int[] board, int pos, int n)
		{
			int row = pos / 9;
			int col = pos % 9;
			int box = row / 3 * 27 + col / 3 * 3;
			for (int k = 0; k < 9; k++)
			{
				if (board[row * 9 + k] == n || board[k * 9 + col] == n || board[box + k / 3 * 9 + k % 3] == n)
				{	return false;	}
			}
			return true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int col = e.X / CellSize;
			int row = e.Y / CellSize;
			int i = row * 9 + col;
			if (col > 8 || row > 8 || given[i])
			{	return;	}
			bool wasEmpty = fields[i] == 0;
			fields[i] = SelectedNo >= 1 && SelectedNo <= 9 ? SelectedNo : 0;
			Refresh();
			// Filling the last empty cell of a puzzle being played gives the verdict.
			if (wasEmpty && !making && Array.IndexOf(fields, 0) == -1)
			{
				if (CheckSolution(false))
				{	MessageBox.Show(resources.GetString("lblWinText.Text"), resources.GetString("lblWinTitle.Text"));	}
				else
				{	MessageBox.Show(resources.GetString("lblWrongText.Text"), resources.GetString("lblWrongTitle.Text"));	}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			for (int i = 0; i < 81; i++)
			{
				if (fields[i] != 0)
				{
					Rectangle cell = new Rectangle(i % 9 * CellSize + 1, i / 9 * CellSize + 1, CellSize, CellSize);
					e.Graphics.DrawString(fields[i].ToString(), given[i] ? givenFont : insertedFont,
						given[i] ? Brushes.Black : Brushes.Blue, cell, format);
				}
			}
			for (int k = 0; k <= 9; k++)
			{
				Pen pen = k % 3 == 0 ? boxPen : Pens.Gray;
				int at = k * CellSize + 1;
				e.Graphics.DrawLine(pen, at, 0, at, 9 * CellSize + 2);
				e.Graphics.DrawLine(pen, 0, at, 9 * CellSize + 2, at);
			}
		}
	}
}
