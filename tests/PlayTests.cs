/*
 * Checks the start state, the load panel, taps, the count menu and keeping a board across a close,
 * each on a fresh Game. Expected digits come from the copied board files through Brd, so no puzzle
 * is written into the tests.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PDASudoku.Tests
{
	public class PlayTests : System.IDisposable
	{
		private readonly Game game = new Game();

		public void Dispose() => game.Dispose();

		[Fact]
		public void StartShowsEasyBoardOne()
		{
			Assert.Equal(VisualBoard.Level.Easy, game.Board.BoardLevel);
			Assert.Equal(1, game.Board.BoardNo);
			Assert.Equal(game.Brd("easy.brd", 1), game.Board.GetFields());
			// A first start without save.ini, in a new process, counts the board files, custom.brd too.
			game.Form.Dispose();
			File.Delete(Path.Combine(game.Dir, Form1.SaveIni));
			File.Copy(Path.Combine(game.Dir, "easy.brd"), Path.Combine(game.Dir, "custom.brd"));
			// Static fields outlive the disposed form, so they are reset here to act like a new
			// process.
			Form1.easyCount = 0;
			game.Start();
			// custom.brd is a copy of easy.brd here, so board 2 exists.
			game.Load("Custom", 2);
			Assert.Equal(VisualBoard.Level.Custom, game.Board.BoardLevel);
			Assert.Equal(game.Brd("custom.brd", 2), game.Board.GetFields());
		}

		[Fact]
		public void GetLoadsTheChosenLevelAndNumber()
		{
			game.Load("Medium", 2);
			Assert.Equal(VisualBoard.Level.Medium, game.Board.BoardLevel);
			Assert.Equal(game.Brd("medium.brd", 2), game.Board.GetFields());
			Assert.Equal("  2 - Medium", game.Get<MenuItem>("menuLoad").Text);
		}

		[Fact]
		public void TapWritesTheSelectedNumberAndLeavesGivens()
		{
			string start = game.Board.GetFields();
			int empty = start.IndexOf('0');
			// start.Trim('0')[0] is the first nonzero digit, and every earlier character is '0'.
			// For "0030…" it is '3', and IndexOf finds cell 2.
			int given = start.IndexOf(start.Trim('0')[0]);
			Button five = game.Get<Button[]>("buttons")[4];
			game.Call("numClick", five);
			game.Tap(empty);
			// Cell given holds a given, so the tap changes nothing.
			game.Tap(given);
			Assert.Equal('5', game.Board.GetFields()[empty]);
			Assert.Equal(start[given], game.Board.GetFields()[given]);
			// The bold button pressed again sends 0, and a tap empties the cell.
			game.Call("numClick", five);
			game.Tap(empty);
			Assert.Equal(start, game.Board.GetFields());
		}

		[Fact]
		public void CountShowsTheEnteredNumbers()
		{
			string start = game.Board.GetFields();
			// The first and last empty cells, which are two different cells when the board has at
			// least two empties.
			game.Put(start.IndexOf('0'), 3);
			game.Put(start.LastIndexOf('0'), 4);
			game.Call("menuItem2_Click");
			Assert.Equal("2", game.Get<MenuItem>("menuItem2").Text);
		}

		[Fact]
		public void CloseSavesTheBoardAndTheNextStartRestoresIt()
		{
			game.Load("Hard", 3);
			int empty = game.Board.GetFields().IndexOf('0');
			// Cell empty is not given, so the 7 counts as an entered number.
			game.Put(empty, 7);
			string played = game.Board.GetFields();
			game.Form.Close();
			game.Start();
			Assert.Equal(VisualBoard.Level.Hard, game.Board.BoardLevel);
			Assert.Equal(3, game.Board.BoardNo);
			Assert.Equal(played, game.Board.GetFields());
			// A count of 1 shows the givens come back from the board file, and only the non-given
			// cells come from the saved digits.
			Assert.Equal(1, game.Board.InsertedCount);
		}
	}
}
