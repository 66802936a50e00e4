/*
 * Exercises hint, remove-wrong, solve and the verdict, all of which rest on the backtracking
 * search from the givens. Solved serves as the reference answer. Solve tries 1 to 9 in order at
 * each empty cell, so the same givens always give the same solution. That is what lets answers
 * from separate calls be compared.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PDASudoku.Tests
{
	public class SolverTests : System.IDisposable
	{
		private readonly Game game = new Game();

		public void Dispose() => game.Dispose();

		private string Solved()
		{
			game.Call("mnuSolve_Click");
			return game.Board.GetFields();
		}

		[Fact]
		public void HintFillsOneCellWithTheSolutionsNumber()
		{
			string start = game.Board.GetFields();
			game.Call("menuHint_Click");
			string hinted = game.Board.GetFields();
			// Single throws unless exactly one cell changed. Hint fills the first empty cell.
			int cell = Enumerable.Range(0, 81).Single(i => hinted[i] != start[i]);
			Assert.Equal(1, game.Board.InsertedCount);
			// Solution reads only the givens, so the hinted cell does not change the reference.
			Assert.Equal(Solved()[cell], hinted[cell]);
		}

		[Fact]
		public void RemoveAllWrongEmptiesOnlyTheWrongNumbers()
		{
			string solution = Solved();
			// Reloads the board, because Solved filled every cell.
			game.Load("Easy", 1);
			string start = game.Board.GetFields();
			int right = start.IndexOf('0');
			int wrong = start.LastIndexOf('0');
			game.Put(right, solution[right] - '0');
			// The char code is used: '6' is 54, 54 % 9 is 0, plus 1 gives 1. Every digit maps to a
			// different one in 1 to 9.
			game.Put(wrong, solution[wrong] % 9 + 1);
			game.Call("menuRemove_Click");
			Assert.Equal(solution[right], game.Board.GetFields()[right]);
			Assert.Equal('0', game.Board.GetFields()[wrong]);
			Assert.Equal(1, game.Board.InsertedCount);
		}

		[Fact]
		public void SolveFillsTheBoardWithAValidSolution()
		{
			game.Load("Hard", 2);
			string givens = game.Board.GetFields();
			string solved = Solved();
			for (int k = 0; k < 9; k++)
			{
				string row = new string(Enumerable.Range(0, 9).Select(i => solved[k * 9 + i]).ToArray());
				string col = new string(Enumerable.Range(0, 9).Select(i => solved[i * 9 + k]).ToArray());
				// k / 3 * 27 + k % 3 * 3 is the box's top-left cell, and i / 3 * 9 + i % 3 walks
				// its 3 by 3. For k = 4 this gives cells 30, 31, 32, 39 and so on.
				string box = new string(Enumerable.Range(0, 9).Select(i => solved[k / 3 * 27 + k % 3 * 3 + i / 3 * 9 + i % 3]).ToArray());
				// Sorted digits equal to "123456789" mean each row, column and box holds every
				// digit once.
				Assert.All(new[] { row, col, box }, unit => Assert.Equal("123456789", string.Concat(unit.OrderBy(c => c))));
			}
			Assert.All(Enumerable.Range(0, 81).Where(i => givens[i] != '0'), i => Assert.Equal(givens[i], solved[i]));
			Assert.False(game.Get<Label>("labelSolution").Visible);
		}

		[Fact]
		public void VerdictTellsARightFullBoardFromAWrongOne()
		{
			string givens = game.Board.GetFields();
			char[] solution = Solved().ToCharArray();
			Assert.True(game.Board.CheckSolution(false));
			int cell = givens.IndexOf('0');
			// This uses the char code too: '6' (54) gives '1' + 0, that is '1'. The result always
			// differs from the old digit.
			solution[cell] = (char)('1' + solution[cell] % 9);
			// The cell was empty at the start, so it is not given and takes the changed digit.
			game.Board.LoadSavedFields(solution);
			Assert.False(game.Board.CheckSolution(false));
			// Without removeWrong, a false verdict leaves the wrong digit in place.
			Assert.Equal(new string(solution), game.Board.GetFields());
		}

		[Fact]
		public void ABoardWithNoSolutionIsLeftAsItIs()
		{
			// Row 1 holds 1 to 8, and the 9 its last cell needs stands in that cell's column.
			File.WriteAllText(Path.Combine(game.Dir, "custom.brd"),
				"1:\n123456780\n000000009\n" + string.Concat(Enumerable.Repeat("000000000\n", 7)));
			game.Board.LoadNewBoard(1, VisualBoard.Level.Custom);
			// The loaded board exists, so it is not being made, and cell 20 is empty and takes the
			// 5.
			game.Put(20, 5);
			string start = game.Board.GetFields();
			// Solution gives null for these givens, so hint, remove and solve each leave the
			// board, including the entered 5, as it was.
			game.Call("menuHint_Click");
			game.Call("menuRemove_Click");
			game.Call("mnuSolve_Click");
			Assert.Equal(start, game.Board.GetFields());
			Assert.False(game.Board.CheckSolution(false));
		}
	}
}
