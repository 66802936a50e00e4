/*
 * The main window of a Sudoku game. On load it reads save.ini and the .brd board files to restore
 * the last board and the number of boards per level, and on close it writes the current board back
 * to save.ini. The VisualBoard does the play, solving and board saving; its Changed event keeps
 * the level list, the board number and the menu caption in step. Two flags, creating and editing,
 * decide whether the create menu item starts a custom board or saves it. The load panel and the
 * 1–10 number buttons pass the user's choices to the board.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Threading;
 
namespace PDASudoku
{
	public class Form1 : System.Windows.Forms.Form
	{
		public const string SaveIni = "save.ini";
        /// <summary>
        /// Board counts per level are the upper limits of numericUpDown1. They are filled from the
        /// board files and save.ini, and the create and delete menu items change customCount.
        /// </summary>
        public static int customCount = 0;
        public static int easyCount;
        public static int mediumCount;
        public static int hardCount;
        /// <summary>
        /// The folder of the running executable plus a separator. save.ini and the board files are
        /// read and written there.
        /// </summary>
        public static string DirPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
		private VisualBoard vBoard;
		/// <summary>
		/// The number chosen on the number pad. Zero means no number is chosen.
		/// </summary>
		private int selectedNumber = 0;
		private Panel pnlNum;
		private Button[] buttons = new Button[10];
		private Font normalFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular);
		private Font selectedFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
		private NumericUpDown numericUpDown1;
		private Button btnGet;
		private ComboBox comboBox1;
		private MenuItem menuLoad;
		private Panel pnlLoad;
		private Panel panel1;
		private Button btnCancel;
		private MenuItem menuItem1;
		private MenuItem menuHint;
		private MenuItem menuRemove;
		private Label lblBoard;
		/// <summary>
		/// Set while a custom board is being created or edited. editing is set only for an edit, so
		/// finishing calls SaveEdited instead of SaveNewBoard.
		/// </summary>
		private bool creating = false;
		private Panel panel2;
		private Label lblWinTitle;
		private Label lblWinText;
		private Label lblWrongTitle;
		private Label lblWrongText;
		private MenuItem mnuCreate;
		private Label lblDone;
		private System.Windows.Forms.Timer timer1;
		private bool editing = false;
		private Label lblCustom;
		private MenuItem mnuSettings;
		private MenuItem mnuEdit;
		private MenuItem mnuDel;
		private MenuItem menuItem2;
		private MenuItem menuItem3;
		private MenuItem mnuSolve;
		private Label labelSolution;
		
		private MainMenu mainMenu1;

		public Form1()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds every control from the form's resources. The timer starts enabled at 30000 ms,
		/// and Get and Cancel share one click handler. The 1..999 range of numericUpDown1 only
		/// holds until comboBox1_SelectedIndexChanged replaces Maximum with a level's count.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuHint = new System.Windows.Forms.MenuItem();
            this.menuRemove = new System.Windows.Forms.MenuItem();
            this.mnuSettings = new System.Windows.Forms.MenuItem();
            this.mnuCreate = new System.Windows.Forms.MenuItem();
            this.mnuEdit = new System.Windows.Forms.MenuItem();
            this.mnuDel = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuSolve = new System.Windows.Forms.MenuItem();
            this.menuLoad = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.pnlNum = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblCustom = new System.Windows.Forms.Label();
            this.lblWinTitle = new System.Windows.Forms.Label();
            this.lblWinText = new System.Windows.Forms.Label();
            this.lblWrongTitle = new System.Windows.Forms.Label();
            this.lblWrongText = new System.Windows.Forms.Label();
            this.lblDone = new System.Windows.Forms.Label();
            this.lblBoard = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.btnGet = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.pnlLoad = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer();
            this.labelSolution = new System.Windows.Forms.Label();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuLoad);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            // 
            this.menuItem1.Enabled = ((bool)(resources.GetObject("menuItem1.Enabled")));
            this.menuItem1.MenuItems.Add(this.menuHint);
            this.menuItem1.MenuItems.Add(this.menuRemove);
            this.menuItem1.MenuItems.Add(this.mnuSettings);
            this.menuItem1.Text = resources.GetString("menuItem1.Text");
            // 
            // menuHint
            // 
            this.menuHint.Enabled = ((bool)(resources.GetObject("menuHint.Enabled")));
            this.menuHint.Text = resources.GetString("menuHint.Text");
            this.menuHint.Click += new System.EventHandler(this.menuHint_Click);
            // 
            // menuRemove
            // 
            this.menuRemove.Enabled = ((bool)(resources.GetObject("menuRemove.Enabled")));
            this.menuRemove.Text = resources.GetString("menuRemove.Text");
            this.menuRemove.Click += new System.EventHandler(this.menuRemove_Click);
            // 
            // mnuSettings
            // 
            this.mnuSettings.Enabled = ((bool)(resources.GetObject("mnuSettings.Enabled")));
            this.mnuSettings.MenuItems.Add(this.mnuCreate);
            this.mnuSettings.MenuItems.Add(this.mnuEdit);
            this.mnuSettings.MenuItems.Add(this.mnuDel);
            this.mnuSettings.MenuItems.Add(this.menuItem3);
            this.mnuSettings.MenuItems.Add(this.mnuSolve);
            this.mnuSettings.Text = resources.GetString("mnuSettings.Text");
            // 
            // mnuCreate
            // 
            this.mnuCreate.Enabled = ((bool)(resources.GetObject("mnuCreate.Enabled")));
            this.mnuCreate.Text = resources.GetString("mnuCreate.Text");
            this.mnuCreate.Click += new System.EventHandler(this.mnuCreate_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Enabled = ((bool)(resources.GetObject("mnuEdit.Enabled")));
            this.mnuEdit.Text = resources.GetString("mnuEdit.Text");
            this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
            // 
            // mnuDel
            // 
            this.mnuDel.Enabled = ((bool)(resources.GetObject("mnuDel.Enabled")));
            this.mnuDel.Text = resources.GetString("mnuDel.Text");
            this.mnuDel.Click += new System.EventHandler(this.mnuDel_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Enabled = ((bool)(resources.GetObject("menuItem3.Enabled")));
            this.menuItem3.Text = resources.GetString("menuItem3.Text");
            // 
            // mnuSolve
            // 
            this.mnuSolve.Enabled = ((bool)(resources.GetObject("mnuSolve.Enabled")));
            this.mnuSolve.Text = resources.GetString("mnuSolve.Text");
            this.mnuSolve.Click += new System.EventHandler(this.mnuSolve_Click);
            // 
            // menuLoad
            // 
            this.menuLoad.Enabled = ((bool)(resources.GetObject("menuLoad.Enabled")));
            this.menuLoad.Text = resources.GetString("menuLoad.Text");
            this.menuLoad.Click += new System.EventHandler(this.menuLoad_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Enabled = ((bool)(resources.GetObject("menuItem2.Enabled")));
            this.menuItem2.Text = resources.GetString("menuItem2.Text");
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // pnlNum
            // 
            this.pnlNum.Enabled = ((bool)(resources.GetObject("pnlNum.Enabled")));
            this.pnlNum.Location = ((System.Drawing.Point)(resources.GetObject("pnlNum.Location")));
            this.pnlNum.Size = ((System.Drawing.Size)(resources.GetObject("pnlNum.Size")));
            this.pnlNum.Text = resources.GetString("pnlNum.Text");
            this.pnlNum.Visible = ((bool)(resources.GetObject("pnlNum.Visible")));
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblCustom);
            this.panel2.Controls.Add(this.lblWinTitle);
            this.panel2.Controls.Add(this.lblWinText);
            this.panel2.Controls.Add(this.lblWrongTitle);
            this.panel2.Controls.Add(this.lblWrongText);
            this.panel2.Controls.Add(this.lblDone);
            this.panel2.Enabled = ((bool)(resources.GetObject("panel2.Enabled")));
            this.panel2.Location = ((System.Drawing.Point)(resources.GetObject("panel2.Location")));
            this.panel2.Size = ((System.Drawing.Size)(resources.GetObject("panel2.Size")));
            this.panel2.Text = resources.GetString("panel2.Text");
            this.panel2.Visible = ((bool)(resources.GetObject("panel2.Visible")));
            // 
            // lblCustom
            // 
            this.lblCustom.Enabled = ((bool)(resources.GetObject("lblCustom.Enabled")));
            this.lblCustom.Font = ((System.Drawing.Font)(resources.GetObject("lblCustom.Font")));
            this.lblCustom.Location = ((System.Drawing.Point)(resources.GetObject("lblCustom.Location")));
            this.lblCustom.Size = ((System.Drawing.Size)(resources.GetObject("lblCustom.Size")));
            this.lblCustom.Text = resources.GetString("lblCustom.Text");
            this.lblCustom.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCustom.TextAlign")));
            this.lblCustom.Visible = ((bool)(resources.GetObject("lblCustom.Visible")));
            // 
            // lblWinTitle
            // 
            this.lblWinTitle.Enabled = ((bool)(resources.GetObject("lblWinTitle.Enabled")));
            this.lblWinTitle.Font = ((System.Drawing.Font)(resources.GetObject("lblWinTitle.Font")));
            this.lblWinTitle.Location = ((System.Drawing.Point)(resources.GetObject("lblWinTitle.Location")));
            this.lblWinTitle.Size = ((System.Drawing.Size)(resources.GetObject("lblWinTitle.Size")));
            this.lblWinTitle.Text = resources.GetString("lblWinTitle.Text");
            this.lblWinTitle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblWinTitle.TextAlign")));
            this.lblWinTitle.Visible = ((bool)(resources.GetObject("lblWinTitle.Visible")));
            // 
            // lblWinText
            // 
            this.lblWinText.Enabled = ((bool)(resources.GetObject("lblWinText.Enabled")));
            this.lblWinText.Font = ((System.Drawing.Font)(resources.GetObject("lblWinText.Font")));
            this.lblWinText.Location = ((System.Drawing.Point)(resources.GetObject("lblWinText.Location")));
            this.lblWinText.Size = ((System.Drawing.Size)(resources.GetObject("lblWinText.Size")));
            this.lblWinText.Text = resources.GetString("lblWinText.Text");
            this.lblWinText.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblWinText.TextAlign")));
            this.lblWinText.Visible = ((bool)(resources.GetObject("lblWinText.Visible")));
            // 
            // lblWrongTitle
            // 
            this.lblWrongTitle.Enabled = ((bool)(resources.GetObject("lblWrongTitle.Enabled")));
            this.lblWrongTitle.Font = ((System.Drawing.Font)(resources.GetObject("lblWrongTitle.Font")));
            this.lblWrongTitle.Location = ((System.Drawing.Point)(resources.GetObject("lblWrongTitle.Location")));
            this.lblWrongTitle.Size = ((System.Drawing.Size)(resources.GetObject("lblWrongTitle.Size")));
            this.lblWrongTitle.Text = resources.GetString("lblWrongTitle.Text");
            this.lblWrongTitle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblWrongTitle.TextAlign")));
            this.lblWrongTitle.Visible = ((bool)(resources.GetObject("lblWrongTitle.Visible")));
            // 
            // lblWrongText
            // 
            this.lblWrongText.Enabled = ((bool)(resources.GetObject("lblWrongText.Enabled")));
            this.lblWrongText.Font = ((System.Drawing.Font)(resources.GetObject("lblWrongText.Font")));
            this.lblWrongText.Location = ((System.Drawing.Point)(resources.GetObject("lblWrongText.Location")));
            this.lblWrongText.Size = ((System.Drawing.Size)(resources.GetObject("lblWrongText.Size")));
            this.lblWrongText.Text = resources.GetString("lblWrongText.Text");
            this.lblWrongText.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblWrongText.TextAlign")));
            this.lblWrongText.Visible = ((bool)(resources.GetObject("lblWrongText.Visible")));
            // 
            // lblDone
            // 
            this.lblDone.Enabled = ((bool)(resources.GetObject("lblDone.Enabled")));
            this.lblDone.Font = ((System.Drawing.Font)(resources.GetObject("lblDone.Font")));
            this.lblDone.Location = ((System.Drawing.Point)(resources.GetObject("lblDone.Location")));
            this.lblDone.Size = ((System.Drawing.Size)(resources.GetObject("lblDone.Size")));
            this.lblDone.Text = resources.GetString("lblDone.Text");
            this.lblDone.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDone.TextAlign")));
            this.lblDone.Visible = ((bool)(resources.GetObject("lblDone.Visible")));
            // 
            // lblBoard
            // 
            this.lblBoard.Enabled = ((bool)(resources.GetObject("lblBoard.Enabled")));
            this.lblBoard.Font = ((System.Drawing.Font)(resources.GetObject("lblBoard.Font")));
            this.lblBoard.Location = ((System.Drawing.Point)(resources.GetObject("lblBoard.Location")));
            this.lblBoard.Size = ((System.Drawing.Size)(resources.GetObject("lblBoard.Size")));
            this.lblBoard.Text = resources.GetString("lblBoard.Text");
            this.lblBoard.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBoard.TextAlign")));
            this.lblBoard.Visible = ((bool)(resources.GetObject("lblBoard.Visible")));
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Enabled = ((bool)(resources.GetObject("numericUpDown1.Enabled")));
            this.numericUpDown1.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDown1.Location")));
            this.numericUpDown1.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDown1.Size")));
            this.numericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Visible = ((bool)(resources.GetObject("numericUpDown1.Visible")));
            // 
            // btnGet
            // 
            this.btnGet.Enabled = ((bool)(resources.GetObject("btnGet.Enabled")));
            this.btnGet.Font = ((System.Drawing.Font)(resources.GetObject("btnGet.Font")));
            this.btnGet.Location = ((System.Drawing.Point)(resources.GetObject("btnGet.Location")));
            this.btnGet.Size = ((System.Drawing.Size)(resources.GetObject("btnGet.Size")));
            this.btnGet.Text = resources.GetString("btnGet.Text");
            this.btnGet.Visible = ((bool)(resources.GetObject("btnGet.Visible")));
            this.btnGet.Click += new System.EventHandler(this.btnGetCancel_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.Enabled = ((bool)(resources.GetObject("comboBox1.Enabled")));
            this.comboBox1.Font = ((System.Drawing.Font)(resources.GetObject("comboBox1.Font")));
            this.comboBox1.Items.Add(resources.GetString("resource"));
            this.comboBox1.Items.Add(resources.GetString("resource1"));
            this.comboBox1.Items.Add(resources.GetString("resource2"));
            this.comboBox1.Location = ((System.Drawing.Point)(resources.GetObject("comboBox1.Location")));
            this.comboBox1.Size = ((System.Drawing.Size)(resources.GetObject("comboBox1.Size")));
            this.comboBox1.Text = resources.GetString("comboBox1.Text");
            this.comboBox1.Visible = ((bool)(resources.GetObject("comboBox1.Visible")));
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // pnlLoad
            // 
            this.pnlLoad.BackColor = System.Drawing.Color.Black;
            this.pnlLoad.Controls.Add(this.panel1);
            this.pnlLoad.Enabled = ((bool)(resources.GetObject("pnlLoad.Enabled")));
            this.pnlLoad.Location = ((System.Drawing.Point)(resources.GetObject("pnlLoad.Location")));
            this.pnlLoad.Size = ((System.Drawing.Size)(resources.GetObject("pnlLoad.Size")));
            this.pnlLoad.Text = resources.GetString("pnlLoad.Text");
            this.pnlLoad.Visible = ((bool)(resources.GetObject("pnlLoad.Visible")));
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblBoard);
            this.panel1.Controls.Add(this.numericUpDown1);
            this.panel1.Controls.Add(this.comboBox1);
            this.panel1.Controls.Add(this.btnGet);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
            this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
            this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
            this.panel1.Text = resources.GetString("panel1.Text");
            this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
            // 
            // btnCancel
            // 
            this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
            this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
            this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
            this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
            this.btnCancel.Text = resources.GetString("btnCancel.Text");
            this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
            this.btnCancel.Click += new System.EventHandler(this.btnGetCancel_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // labelSolution
            // 
            this.labelSolution.Enabled = ((bool)(resources.GetObject("labelSolution.Enabled")));
            this.labelSolution.Font = ((System.Drawing.Font)(resources.GetObject("labelSolution.Font")));
            this.labelSolution.Location = ((System.Drawing.Point)(resources.GetObject("labelSolution.Location")));
            this.labelSolution.Size = ((System.Drawing.Size)(resources.GetObject("labelSolution.Size")));
            this.labelSolution.Text = resources.GetString("labelSolution.Text");
            this.labelSolution.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSolution.TextAlign")));
            this.labelSolution.Visible = ((bool)(resources.GetObject("labelSolution.Visible")));
            // 
            // Form1
            // 
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.labelSolution);
            this.Controls.Add(this.pnlLoad);
            this.Controls.Add(this.pnlNum);
            this.Controls.Add(this.panel2);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = resources.GetString("$this.Text");
            this.Visible = ((bool)(resources.GetObject("$this.Visible")));
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.Load += new System.EventHandler(this.Form1_Load);

        }
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			Application.Run(new Form1());
		}

		public void LoadMe(Object o, EventArgs e)
		{
        }

        /// <summary>
        /// Takes each board file's count from the text before the colon on its last line that has a
        /// colon. For lines "1:…" through "37:…" this gives 37. A file with no such line gives 0.
        /// The easy.brd count is used for Easy, Medium and Hard alike, and a missing file leaves
        /// its counts unchanged.
        /// </summary>
        private void firstTimeLoad()
        {
            string[] files = { "easy.brd", "custom.brd" };
            int count;
            for (int i = 0; i < files.Length; i++)
            {                       
                count = 0;
                string number = "0";
                if (File.Exists(DirPath + files[i]))
                {
                    TextReader tr = File.OpenText(DirPath + files[i]);
                    string line = tr.ReadLine();
                    while (line != null && line.IndexOf(":") == -1)
                    {                       
                        line = tr.ReadLine();
                    }
                   while (line != null)
                    {
                        int end = line.IndexOf(":");
                        number = line.Substring(0, end);
                        do
                        {
                            line = tr.ReadLine();
                        } while (line != null && line.IndexOf(":") == -1);
                    }
                    tr.Close();
                    count = int.Parse(number);
                    if (i == 0)
                    {
                        easyCount = count;
                        mediumCount = count;
                        hardCount = count;
                    }
                    else
                    {
                        customCount = count;
                    }
                }
            }
        }

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// A backlight timeout of 60 sets the keep-alive tick to 60 × 500 = 30000 ms. With zero
			// or less, the interval stays at 30000 ms.
			int timeout = BackLight.GetTimeout();
			if (timeout > 0)
			{
				timer1.Interval = timeout * 500;
			}
			BackLight.On();
            vBoard = new VisualBoard(this.GetType());
			// The handler is attached before ReadIni or LoadNewBoard loads a board, so that first
			// load already fills the combo box, the number and the menu caption.
			this.vBoard.Changed += new System.EventHandler(this.vBoard_Changed);
			// Without save.ini the game counts the board files and starts on easy board 1.
			if (!ReadIni())
			{
				firstTimeLoad();
				if (customCount != 0)
				{
					this.comboBox1.Items.Add(this.lblCustom.Text);
				}
				vBoard.LoadNewBoard(1, VisualBoard.Level.Easy);
			}
			this.comboBox1.SelectedItem = Translate(vBoard.BoardLevel);
			createNumberButtons();
			this.Controls.Add(this.vBoard);
			vBoard.WaitLabel = labelSolution;
		}

		/// <summary>
		/// Maps a level to its text in comboBox1, so the level can be found again by comparing
		/// strings. Custom uses lblCustom's text, and any other level gives a single space.
		/// </summary>
		private string Translate(VisualBoard.Level level)
		{
            ResourceManager rsManager = new ResourceManager(typeof(Form1));
			if (level == VisualBoard.Level.Easy)
			{	return  rsManager.GetString("resource");	}
			else if (level == VisualBoard.Level.Medium)
			{	return rsManager.GetString("resource1");	}
			else if (level == VisualBoard.Level.Hard)
			{	return rsManager.GetString("resource2");	}
			else if (level == VisualBoard.Level.Custom)
			{	return this.lblCustom.Text; }
			
			return " ";
		}

		/// <summary>
		/// Makes ten 24×24 buttons labelled 1 to 10 in one row, at x = 0, 24, …, 216.
		/// </summary>
		private void createNumberButtons()
		{
			int x = 0;
			for (int i = 0; i < buttons.Length;i++)
			{
				buttons[i] = new Button();
				buttons[i].Location = new System.Drawing.Point(x,0);
				buttons[i].Size = new System.Drawing.Size(24,24);
				buttons[i].Text = (i+1).ToString();
				buttons[i].Click += new EventHandler(numClick);
                buttons[i].Font = normalFont;
				this.pnlNum.Controls.Add(buttons[i]);
				x += 24;
			}
		}

		/// <summary>
		/// A bold font marks the chosen button. Clicking it again deselects it and sends 0.
		/// Clicking another button unbolds all the rest first, so only one stays bold.
		/// </summary>
		private void numClick(object sender, System.EventArgs e)
		{
			String s = ((Button)sender).Text;
			if ( ((Button)sender).Font.Style == FontStyle.Bold)
			{
				((Button)sender).Font = normalFont;
				this.selectedNumber = 0;
			}
			else 
			{
				// Undo bold of all Buttons.
				foreach(Button b in buttons)
				{			
					if (b.Font.Style == FontStyle.Bold)
					{
						b.Font = normalFont;
					}
				}
				((Button)sender).Font = selectedFont;
				selectedNumber = int.Parse(s);
			}
			this.vBoard.SelectedNo = selectedNumber;
		}

		private void vBoard_Changed(object sender, System.EventArgs e)
		{
			this.comboBox1.SelectedItem = Translate(vBoard.BoardLevel);
            // A board number of 0 skips the update. Edit and Delete are turned on only for custom
            // boards, and they are left alone while a board is being created or edited.
            if (vBoard.BoardNo != 0)
            {
                numericUpDown1.Value = vBoard.BoardNo;
                this.menuLoad.Text = "  " + vBoard.BoardNo + " - " + Translate(vBoard.BoardLevel);
                if (!editing && !creating)
                {
                    if (vBoard.BoardLevel == VisualBoard.Level.Custom)
                    {
                        mnuEdit.Enabled = true;
                        mnuDel.Enabled = true;
                    }
                    else
                    {
                        mnuEdit.Enabled = false;
                        mnuDel.Enabled = false;
                    }
                }
            }
		}

		/// <summary>
		/// Writes the three keys ReadIni reads back. ReadIni also reads count keys, which are not
		/// written here.
		/// </summary>
		private void saveIni()
		{
			StreamWriter sw = File.CreateText(DirPath + SaveIni);
			sw.WriteLine("Level: " + vBoard.BoardLevel.ToString());
			sw.WriteLine("LevelNo: " + vBoard.BoardNo);
            sw.WriteLine("Fields: " + vBoard.GetFields());
			sw.Flush();
			sw.Close();
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Closing during create cancels the close and finishes the board as if Done had been
            // chosen. The backlight is still released and save.ini is still written below.
            if (creating)
            {
                e.Cancel = true;
                mnuCreate_Click(mnuCreate, null);
            }
            try
            {
				try
				{
					BackLight.Release();
				}
				catch { }
                saveIni();
            }
            catch
            {
                // The caption that the resources gave menuRemove chooses which of two message
                // texts is shown.
                if (this.menuRemove.Text == "Fjern alle forkerte")
                {
                    MessageBox.Show("Der er sket en fejl under afslutning.\nÆndringer bliver muligvis ikke gemt.", "FEJL");
                }
                else
                {
                    MessageBox.Show("An error has occurred.\nChanges might not be saved.", "Error");
                }
            }
		}
		
		private bool ReadIni()
		{
			if ( !File.Exists(DirPath + SaveIni))
			{		return false;	}
			
			VisualBoard.Level level = VisualBoard.Level.Easy;
			int levelNo = 1;
            char[] chars = null;
			string line;
			TextReader tr = File.OpenText(DirPath + SaveIni);
			line = tr.ReadLine();
			while (line != null)
			{
				// Skips the colon and the space after it. For "LevelNo: 7" the colon is at 7, so
				// the value starts at 9 and reads "7".
				int start = line.IndexOf(":") +2;
				if (line.StartsWith("EasyCount: "))
				{
					easyCount = int.Parse(line.Substring(start));
				}
				if (line.StartsWith("MediumCount: "))
				{
					mediumCount = int.Parse(line.Substring(start));
				}
				if (line.StartsWith("HardCount: "))
				{
					hardCount = int.Parse(line.Substring(start));
				}
				if (line.StartsWith("CustomCount: "))
				{
					customCount = int.Parse(line.Substring(start));
				}
				if (line.StartsWith("Level: "))
				{
				    if (line.Substring(start) == "Easy")
                    {	level = VisualBoard.Level.Easy;	}
			        else if (line.Substring(start) == "Medium")
                    {	level = VisualBoard.Level.Medium;	}
			        else if (line.Substring(start) == "Hard")
                    {	level = VisualBoard.Level.Hard;	}
			        else if (line.Substring(start) == "Custom")
                    {	level = VisualBoard.Level.Custom;	}
				}
				if (line.StartsWith("LevelNo:"))
				{
					levelNo = int.Parse(line.Substring(start));
				}
                // A blank Fields value leaves chars null, so only the numbered board loads, with
                // nothing saved laid on top.
                if (line.StartsWith("Fields:") && line.Substring(start).Trim().Length != 0)
                {
                    chars = line.Substring(start).ToCharArray();
                }
                line = tr.ReadLine();
			}
			tr.Close();
            // Counts from the board files overwrite any count lines read above, whenever those
            // files exist.
            firstTimeLoad();
			if (customCount != 0)	
			{			
				this.comboBox1.Items.Add(this.lblCustom.Text);
			}
			// The board must load before its saved field values are laid over it.
			vBoard.LoadNewBoard(levelNo, level);
            if (chars != null)
            {
                vBoard.LoadSavedFields(chars);
            }
            return true;
        }

		/// <summary>
		/// Both buttons hide the panel and unlock the board and menus. Only Get loads a board, with
		/// Easy as the level if the chosen text matches no level. Afterwards the number is reset to
		/// the board now shown, which undoes an edit on Cancel.
		/// </summary>
		private void btnGetCancel_Click(object sender, System.EventArgs e)
		{
		   pnlLoad.Visible = false;
           pnlLoad.Enabled = false;
           this.vBoard.Enabled = true;
           this.pnlNum.Enabled = true;
            this.menuItem1.Enabled = true;
            menuLoad.Enabled = true;
			VisualBoard.Level level=VisualBoard.Level.Easy;
			if (sender == btnGet)
			{
                if ((string)comboBox1.SelectedItem == Translate(VisualBoard.Level.Easy))
                { level = VisualBoard.Level.Easy; }
                if ((string)comboBox1.SelectedItem == Translate(VisualBoard.Level.Medium))
                { level = VisualBoard.Level.Medium; }
                if ((string)comboBox1.SelectedItem == Translate(VisualBoard.Level.Hard))
                { level = VisualBoard.Level.Hard; }
                if ((string)comboBox1.SelectedItem == Translate(VisualBoard.Level.Custom))
                { level = VisualBoard.Level.Custom; }
				int levelNo = (int)this.numericUpDown1.Value;
				vBoard.LoadNewBoard(levelNo, level);
			}
		   numericUpDown1.Value = vBoard.BoardNo;
		}

        /// <summary>
        /// Opens the load panel as a modal overlay. The board, number pad and menus stay locked
        /// until btnGetCancel_Click.
        /// </summary>
        private void menuLoad_Click(object sender, System.EventArgs e)
        {
            this.menuHint.Enabled = true;
            menuRemove.Enabled = true;
            this.menuItem1.Enabled = false;
            menuLoad.Enabled = false;
            pnlLoad.Visible = true;
            pnlLoad.Enabled = true;
            this.vBoard.Enabled = false;
            this.pnlNum.Enabled = false;
        }


        private void menuRemove_Click(object sender, System.EventArgs e)
		{
			vBoard.CheckSolution(true);
		}

		private void menuHint_Click(object sender, System.EventArgs e)
		{
			vBoard.Hint();
		}
				
		/// <summary>
		/// Swaps the captions of mnuCreate and lblDone each time, so lblDone stores the other
		/// caption. Calling with true and then false restores both. Turning it off enables Edit and
		/// Delete whatever the board's level.
		/// </summary>
		private void SetCreateEdit(bool on)
		{
			if (on)
			{				
				menuHint.Enabled = false;
				menuLoad.Enabled = false;
				menuRemove.Enabled = false;
                mnuSolve.Enabled = false;
                mnuEdit.Enabled = false;
                mnuDel.Enabled = false;
                String s = this.mnuCreate.Text;
                mnuCreate.Text = lblDone.Text;
                lblDone.Text = s;
			}
			else
			{
				menuHint.Enabled = true;
				menuLoad.Enabled = true;
				menuRemove.Enabled = true;
                mnuSolve.Enabled = true;
                mnuEdit.Enabled = true;
                mnuDel.Enabled = true;
                String s = this.mnuCreate.Text;
                mnuCreate.Text = lblDone.Text;
                lblDone.Text = s;
            }
		}


		private void mnuCreate_Click(object sender, System.EventArgs e)
		{
			if (!creating)
			{
				creating=true;
				SetCreateEdit(true);
				// The count goes up first. That way the Maximum is recomputed for the current
				// selection, and the new custom board is numbered customCount.
				customCount++;
			    this.comboBox1_SelectedIndexChanged(null, null);
			    vBoard.LoadNewBoard(customCount, VisualBoard.Level.Custom);
			}
			else
			{	
				SetCreateEdit(false);
				if (editing)
				{	
					SaveEdited();	
				}
				else
				{		
					SaveNewBoard();
				}
				creating = false;
				editing = false;
			}
		}


		private void SaveNewBoard()
		{
			// Puts the custom level into the list the first time a custom board exists.
			if (!this.comboBox1.Items.Contains(this.lblCustom.Text))
			{	
				comboBox1.Items.Add(this.lblCustom.Text);
			}
            try
            {
               // The board is saved on a below-normal-priority thread. The catch covers only
               // creating and starting that thread.
               Thread saveThread = new Thread(new ThreadStart(this.vBoard.SaveNewBoard));
               saveThread.Priority = ThreadPriority.BelowNormal;
               saveThread.Start(); 
            }
            catch
            {
                if (this.menuRemove.Text == "Fjern alle forkerte")
                {
                    MessageBox.Show("Der er sket en fejl.\nÆndringer bliver muligvis ikke gemt.", "FEJL");
                }
                else
                {
                    MessageBox.Show("An error has occurred.\nChanges might not be saved.", "Error");
                }
            }             
		}
		
		private void SaveEdited()
		{
            try
            {
                // Same pattern as SaveNewBoard, but for a custom board that is being edited.
                Thread saveThread = new Thread(new ThreadStart(this.vBoard.SaveBoard));
                saveThread.Priority = ThreadPriority.BelowNormal;
                saveThread.Start();
            }
            catch
            {
                if (this.menuRemove.Text == "Fjern alle forkerte")
                {
                    MessageBox.Show("Der er sket en fejl.\nÆndringer bliver muligvis ikke gemt.", "FEJL");
                }
                else
                {
                    MessageBox.Show("An error has occurred.\nChanges might not be saved.", "Error");
                }
            }
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Runs on every tick to reset the system idle timer while the app is open.
			BackLight.SystemIdleTimerReset();
		}

        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Mono clears the selection when SelectedItem is set to a level not in the list yet.
            if (comboBox1.SelectedItem == null)
            {
                return;
            }
            // Each matching level sets the highest board number the user can choose.
            if (comboBox1.SelectedItem.Equals(Translate(VisualBoard.Level.Easy)))
            {
                numericUpDown1.Maximum = easyCount;
            }
            if (comboBox1.SelectedItem.Equals(Translate(VisualBoard.Level.Medium)))
            {
                numericUpDown1.Maximum = mediumCount;
            }
            if (comboBox1.SelectedItem.Equals(Translate(VisualBoard.Level.Hard)))
            {
                numericUpDown1.Maximum = hardCount;
            }
            if (comboBox1.SelectedItem.Equals(Translate(VisualBoard.Level.Custom)))
            {
                if (customCount != 0)
                {
                    numericUpDown1.Maximum = customCount;
                }
                else
                {
                    // With no custom boards left, the selection moves to the first level, and the
                    // custom entry is removed from index 3, after the three fixed levels.
                    this.comboBox1.SelectedIndex = 0;
                    comboBox1.Items.RemoveAt(3);
                }
            }
        }

        private void mnuEdit_Click(object sender, System.EventArgs e)
        {
            // Setting both flags makes the next mnuCreate_Click save through SaveEdited.
            this.creating = true;
            this.editing = true;
            SetCreateEdit(true);
            vBoard.LoadEditBoard();
        }

        private void mnuDel_Click(object sender, System.EventArgs e)
        {
            vBoard.DeleteBoard();
            // The count goes down and the Maximum is recomputed before easy board 1 is loaded in
            // place of the deleted board.
            customCount--;
            this.comboBox1_SelectedIndexChanged(null, null);
            vBoard.LoadNewBoard(1, VisualBoard.Level.Easy);
        }

        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            // Shows the board's InsertedCount as this menu item's caption.
            int count = this.vBoard.InsertedCount;
			menuItem2.Text = count.ToString();
        }

        private void mnuSolve_Click(object sender, System.EventArgs e)
        {
		    vBoard.SolveIt();
        }
	}
}
