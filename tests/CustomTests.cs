/*
 * Drives the custom-board flows of create, edit and delete, with a new Game and folder for each
 * test. The board's 81 digits are compared with the numbered blocks of custom.brd, which Brd reads
 * back. The folder starts without custom.brd, because Game copies only the shipped level files.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PDASudoku.Tests
{
	public class CustomTests : System.IDisposable
	{
		private readonly Game game = new Game();

		public void Dispose() => game.Dispose();

		/// <summary>Create, a number in each cell given, then Done; waits for the saving thread.</summary>
		private string Create(params int[] cellAndNo)
		{
			game.Call("mnuCreate_Click");
			for (int i = 0; i < cellAndNo.Length; i += 2)
			{
				game.Put(cellAndNo[i], cellAndNo[i + 1]);
			}
			string board = game.Board.GetFields();
			int no = game.Board.BoardNo;
			game.Call("mnuCreate_Click");
			// Polls because the save runs on a worker thread. Brd gives null while the file is
			// missing or cannot be read.
			game.WaitFor(() => game.Brd("custom.brd", no) == board);
			return board;
		}

		[Fact]
		public void CreatedPuzzlesAreSavedAndLoadAsCustom()
		{
			string first = Create(0, 1, 40, 5);
			string second = Create(0, 2, 80, 3);
			// The created numbers are givens now.
			game.Put(0, 9);
			// SaveBoard has marked every nonzero cell as given, so OnMouseDown ignores the tap on
			// cell 0.
			Assert.Equal(second, game.Board.GetFields());
			Assert.Equal(first, game.Brd("custom.brd", 1));
			game.Load("Custom", 2);
			Assert.Equal(second, game.Board.GetFields());
		}

		[Fact]
		public void EditRewritesOnlyThatBoard()
		{
			Create(0, 1);
			string second = Create(1, 2);
			game.Load("Custom", 1);
			game.Call("mnuEdit_Click");
			// Emptying a former given works only because LoadEditBoard cleared every given flag.
			game.Put(0, 0);
			game.Put(8, 6);
			string edited = game.Board.GetFields();
			// Board 1 is within the file's count, so SaveBoard replaces that entry instead of
			// appending.
			game.Call("mnuCreate_Click");
			game.WaitFor(() => game.Brd("custom.brd", 1) == edited);
			Assert.Equal(second, game.Brd("custom.brd", 2));
		}

		[Fact]
		public void DeleteClosesUpTheNumbersAndTheLastTakesCustomAway()
		{
			Create(0, 1);
			string second = Create(1, 2);
			game.Load("Custom", 1);
			game.Call("mnuDel_Click");
			// WriteBoards numbers the remaining boards from 1, so the former board 2 now sits
			// under 1:.
			Assert.Equal(second, game.Brd("custom.brd", 1));
			Assert.Null(game.Brd("custom.brd", 2));
			Assert.Equal(VisualBoard.Level.Easy, game.Board.BoardLevel);
			game.Load("Custom", 1);
			game.Call("mnuDel_Click");
			Assert.DoesNotContain("Custom", game.Get<ComboBox>("comboBox1").Items.Cast<object>());
		}
	}
}
