/*
 * A Windows Forms window that loads tariff items and lookup data from the application folder,
 * takes a text query, and shows results, home, help or registration pages as HTML strings in an
 * embedded WebBrowser. Form1_Load sets the title, sizes and docks the controls, then calls
 * LoadRepository, which must succeed before any search or timer request can index tariffItems.
 * Each page builder starts with getHeader, and all but the results page end with getFooter. A 50
 * ms timer polls the loaded page for attribute values it has set, clears them, and either fills in
 * an item's details or records a registration entry. DocumentCompleted hooks script errors and
 * enables button3 according to ClassificationCache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Elvitra.Search;
using Newtonsoft.Json;
namespace ClassifyMagic
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns Timer1, which is created with this container, so Dispose releases the timer with
		/// it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Panel panelTop;
		private Panel panelForm;
		private Panel panel11;
		private WebBrowser webBrowser1;
		private Panel panel1;
		private TextBox textBox1;
		private Button btnSearch;
		private Label lblVersion;
		private Button button2;
		private Button button1;
		private Timer Timer1;
		private Button button3;
		public MainForm()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Positions and sizes set here are mostly replaced in Form1_Load, where the panels and
		/// browser are docked and the button heights are reset. Only the event wiring and the
		/// control tree built here stay unchanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.panelTop = new System.Windows.Forms.Panel();
			this.button3 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnSearch = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panelForm = new System.Windows.Forms.Panel();
			this.panel11 = new System.Windows.Forms.Panel();
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.panel1 = new System.Windows.Forms.Panel();
			this.Timer1 = new System.Windows.Forms.Timer(this.components);
			this.panelTop.SuspendLayout();
			this.panelForm.SuspendLayout();
			this.panel11.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.button3);
			this.panelTop.Controls.Add(this.button2);
			this.panelTop.Controls.Add(this.button1);
			this.panelTop.Controls.Add(this.lblVersion);
			this.panelTop.Controls.Add(this.btnSearch);
			this.panelTop.Controls.Add(this.textBox1);
			this.panelTop.Location = new System.Drawing.Point(24, 24);
			this.panelTop.Margin = new System.Windows.Forms.Padding(6);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(1766, 107);
			this.panelTop.TabIndex = 0;

			// 
			// button3
			// 
			this.button3.BackColor = System.Drawing.Color.PowderBlue;
			this.button3.Location = new System.Drawing.Point(294, 26);
			this.button3.Margin = new System.Windows.Forms.Padding(6);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(129, 52);
			this.button3.TabIndex = 11;
			this.button3.Text = "button3";
			this.button3.UseVisualStyleBackColor = false;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// button2
			// 
			this.button2.BackColor = System.Drawing.Color.PowderBlue;
			this.button2.Location = new System.Drawing.Point(163, 26);
			this.button2.Margin = new System.Windows.Forms.Padding(6);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(129, 52);
			this.button2.TabIndex = 10;
			this.button2.Text = "button2";
			this.button2.UseVisualStyleBackColor = false;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.Color.PowderBlue;
			this.button1.Location = new System.Drawing.Point(32, 26);
			this.button1.Margin = new System.Windows.Forms.Padding(6);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(129, 52);
			this.button1.TabIndex = 9;
			this.button1.Text = "button1";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(453, 40);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(82, 24);
			this.lblVersion.TabIndex = 8;
			this.lblVersion.Text = "lblVersion";
			// 
			// btnSearch
			// 
			this.btnSearch.BackColor = System.Drawing.Color.PowderBlue;
			this.btnSearch.Location = new System.Drawing.Point(1131, 23);
			this.btnSearch.Margin = new System.Windows.Forms.Padding(6);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(178, 52);
			this.btnSearch.TabIndex = 6;
			this.btnSearch.Text = "btnSearch";
			this.btnSearch.UseVisualStyleBackColor = false;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// textBox1
			// 
			this.textBox1.Font = new System.Drawing.Font("Segoe UI", 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Batch7.Value());
			this.textBox1.Location = new System.Drawing.Point(679, 30);
			this.textBox1.Margin = new System.Windows.Forms.Padding(6);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(440, 39);
			this.textBox1.TabIndex = 7;
			// 
			// panelForm
			// 
			this.panelForm.Controls.Add(this.panel11);
			this.panelForm.Controls.Add(this.panel1);
			this.panelForm.Location = new System.Drawing.Point(24, 258);
			this.panelForm.Margin = new System.Windows.Forms.Padding(6);
			this.panelForm.Name = "panelForm";
			this.panelForm.Size = new System.Drawing.Size(1766, 920);
			this.panelForm.TabIndex = 1;
			// 
			// panel11
			// 
			this.panel11.Controls.Add(this.webBrowser1);
			this.panel11.Location = new System.Drawing.Point(32, 238);
			this.panel11.Margin = new System.Windows.Forms.Padding(6);
			this.panel11.Name = "panel11";
			this.panel11.Size = new System.Drawing.Size(1688, 646);
			this.panel11.TabIndex = 1;
			// 
			// webBrowser1
			// 
			this.webBrowser1.Location = new System.Drawing.Point(50, 52);
			this.webBrowser1.Margin = new System.Windows.Forms.Padding(6);
			this.webBrowser1.MinimumSize = new System.Drawing.Size(40, 40);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.Size = new System.Drawing.Size(750, 414);
			this.webBrowser1.TabIndex = 0;
			this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.PowderBlue;
			this.panel1.Location = new System.Drawing.Point(32, 30);
			this.panel1.Margin = new System.Windows.Forms.Padding(6);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1688, 42);
			this.panel1.TabIndex = 0;
			// 
			// Timer1
			// 
			this.Timer1.Tick += new System.EventHandler(this.Timer1_Tick);

			this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 24F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1814, 1202);
			this.Controls.Add(this.panelForm);
			this.Controls.Add(this.panelTop);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(6);
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Form1";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			this.panelForm.ResumeLayout(false);
			this.panel11.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// The components container, and with it Timer1, is released only on an explicit dispose,
		/// not during finalization.
		/// </summary>
		protected override void Dispose(System.Boolean disposing)
		{
			if (disposing && components!=null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Positions in this list are the indices that search results (Target.ItemIndex) and timer
		/// requests (the number after the colon) refer to.
		/// </summary>
		private List<TariffItem> tariffItems {get;set;}
		private DirectoryInfo searchFolder {get;set;}
		/// <summary>
		/// Remains empty until LoadRepository has combined the startup folder with
		/// "ImportPolicies".
		/// </summary>
		private string policiesFolder {get;set;}="";
		/// <summary>
		/// Both TableRegistry.Initialize and CandidateLookup.Open take the same config file path.
		/// The JSON item list is read between them and TableRegistry.LoadAll. Any exception here
		/// propagates to Form1_Load, which reports it and stops loading.
		/// </summary>
		private void LoadRepository(System.IO.DirectoryInfo search)
		{
			string _configFile=System.IO.Path.Combine(search.FullName,"ClassifyMagicConfig.SF");
			TableRegistry.Initialize(_configFile,DataNumber01.Value());
			CandidateLookup.Open(_configFile,SliceLengths.Create(),false);
			policiesFolder=System.IO.Path.Combine(search.FullName,"ImportPolicies");
			string _policiesFile=
				System.IO.Path.Combine(policiesFolder,"ImportPolicies.JSON");
			tariffItems=
				JsonConvert.DeserializeObject<List<TariffItem>>(
				FileTextStore.ReadFileText(_policiesFile));
			TableRegistry.LoadAll();
			// The form title is passed as a key, so Form1_Load must set Text before calling this
			// method. The same title is passed again in SearchFor, Timer1_Tick and
			// DocumentCompleted.
			ClassificationCache.LoadEntries(this.Text,Path.Combine(policiesFolder,
				DataText01.Text()));
		}
		/// <summary>
		/// Only the CandidateLookup.Search call falls inside the dt1–dt2 window. Building the HTML
		/// and rendering it are not included in the reported time.
		/// </summary>
		private void SearchFor(string query)
		{
			DateTime dt1=DateTime.Now;
			List<CandidateMatch> resList=
				CandidateLookup.Search(this.Text,query);
			DateTime dt2=DateTime.Now;
			// A negative Index on the first result shows the registration page instead of results.
			// An empty list falls through and renders a page that reports zero matches and has no
			// rows.
			if(resList.Count>0&&resList[0].Index<0)
			{
				webBrowser1.DocumentText=getRegInfo();
				return;
			}
			System.Text.StringBuilder document=
				new System.Text.StringBuilder();
			document.Append(getHeader());
			TimeSpan duration=dt2.Subtract(dt1);
			document.AppendLine(duration.TotalMilliseconds.ToString()+SearchText01.Text());
			document.AppendLine(SearchText02.Text()+resList.Count.
				ToString()+SearchText03.Text()+query+SearchText04.Text());
			document.AppendLine(CommonLine01.Text());
			// The count line above still reports every match. With 2500 matches it says 2500, but
			// only rows 0 to 1999 are rendered.
			for(int num=0;num<resList.Count&&num<2000;num++)
			{
				// ItemIndex is used directly as a position in tariffItems. The lookup data and
				// the JSON list must therefore stay in the same order and length.
				int idx=resList[num].Target.ItemIndex;
				TariffItem item=tariffItems[idx];
				document.Append(SearchText05.Text());
				// The visible row number is one-based (num+1), while the values written into the
				// markup below use the zero-based num.
				document.Append(string.Format(SearchText06.Text(),num+1));
				// Titles[0] requires every item to have at least one title. Hyphens are removed
				// from the displayed title and from the English text.
				document.AppendFormat(SearchText07.Text()+num.ToString()+","+
					item.Id.ToString()+SearchText08.Text(),item.Titles[0].Replace("-",""));
				document.Append(SearchText09.Text());
				document.AppendFormat(SearchText10.Text()+num.ToString()+
					SearchText11.Text()+num.ToString()+SearchText12.Text(),
					Array.Empty<object>());
				if(item.English.Length>0)
				{
					document.AppendFormat(SearchText13.Text(),
						item.English.Replace("-",""));
				}
				// Notes shorter than 256 characters are shown whole. A 300-character note, or one
				// of exactly 256, shows its first 255 characters followed by "...".
				if(item.Notes.Length>0)
				{
					document.AppendFormat(SearchText14.Text(),
						(item.Notes.Length<256?
						item.Notes:item.Notes.
						Substring(0,255)+"..."));
				}
				document.AppendFormat(SearchText15.Text(),Array.Empty<object>());
				document.AppendFormat(CommonLine01.Text(),Array.Empty<object>());
			}
			document.AppendLine(SearchText16.Text());
			document.AppendLine(CommonLine11.Text());
			document.AppendLine(SearchText17.Text());
			document.AppendLine("{");
			document.AppendLine(SearchText18.Text());
			document.AppendLine(SearchText19.Text());
			document.AppendLine("}");
			document.AppendLine(CommonLine10.Text());
			webBrowser1.DocumentText=document.ToString();
		}
		/// <summary>
		/// The title is set first because LoadRepository and later calls use it as a key. If
		/// loading fails, the method returns before the browser is set up, the home page is shown,
		/// button3 is labelled and the timer is started.
		/// </summary>
		private void Form1_Load(object sender,EventArgs e)
		{
			Text=LoadText01.Text()+DateTime.Now.Year.ToString();
			// The width uses the golden ratio, so a 1920-pixel screen gives a 1186-pixel window.
			// The Left and Top lines below then centre it.
			Width=(int)(Screen.PrimaryScreen.Bounds.Width*0.618);
			// On a 1080-pixel-high screen the window is 864 pixels high and Top becomes
			// (1080-864)/2 = 108.
			Height=(int)(Screen.PrimaryScreen.Bounds.Height*0.8);
			Left=(Screen.PrimaryScreen.Bounds.Width-this.Width)/2;
			Top=(Screen.PrimaryScreen.Bounds.Height-this.Height)/2;
			// Docking here overrides the fixed designer locations. The top panels keep their
			// height and the Fill controls take the remaining space.
			panelTop.Dock=DockStyle.Top;
			panelForm.Dock=DockStyle.Fill;
			panel1.Dock=DockStyle.Top;
			panel11.Dock=DockStyle.Fill;
			webBrowser1.Dock=DockStyle.Fill;
			lblVersion.Text=LoadText02.Text();
			textBox1.Height=45;
			btnSearch.Text=LoadText03.Text();
			btnSearch.Cursor=Cursors.Hand;
			btnSearch.Height=29;
			button1.Cursor=Cursors.Hand;
			button1.Text=Operand.Text();
			button1.Height=29;
			button2.Cursor=Cursors.Hand;
			button2.Text=LoadText04.Text();
			button2.Height=29;
			// The config file and the ImportPolicies folder are looked up next to the executable.
			searchFolder=new DirectoryInfo(Application.StartupPath);
			textBox1.Text=LoadText05.Text();
			try
			{
				LoadRepository(searchFolder);
			}
			catch(Exception e1){
				MessageBox.Show("System error "+e1.Message);
				return;
			}
			InitWebBrowser();
			webBrowser1.DocumentText=getHomeInfo();
			// Set only after a successful load, so a failed load leaves AppSettings.Value
			// unchanged.
			AppSettings.Value=Application.ProductVersion;
			button3.Cursor=Cursors.Hand;
			button3.Text=LoadText06.Text();
			button3.Height=29;
			// The timer is enabled only after a successful load, and Timer1_Tick depends on
			// tariffItems being filled.
			Timer1.Interval=50;
			Timer1.Enabled=true;
		}
		private void btnSearch_Click(object sender,EventArgs e)
		{
			// The length test ignores the spacing characters and all plain spaces, but the query
			// passed on keeps inner plain spaces. "a b" passes here, since two characters remain
			// after stripping, and only fewer than two fail the check.
			if(textBox1.Text.Replace(SpacingChars.Text(),"").
				Replace(" ","").Trim().Length<2)
			{
				MessageBox.Show(WarnText01.Text());
				return;
			}
			// Only the spacing characters are removed and the ends trimmed. Inner plain spaces
			// stay in the query.
			string _filter=
				textBox1.Text.Replace(SpacingChars.Text(),"").Trim();
			SearchFor(_filter);
		}
		private void button1_Click(object sender,EventArgs e)
		{
			webBrowser1.DocumentText=getHomeInfo();
		}
		private void button2_Click(object sender,EventArgs e)
		{
			webBrowser1.DocumentText=getHelpInfo();
		}
		/// <summary>
		/// Shared page head used by SearchFor and all three fixed pages.
		/// </summary>
		private string getHeader()
		{
			System.Text.StringBuilder document=
				new System.Text.StringBuilder();
			document.AppendLine(HeadLine01.Text());
			document.AppendLine(Sample.Text());
			document.AppendLine(RuleContext.Text());
			document.AppendLine(HeadLine02.Text());
			document.AppendLine(HeadLine03.Text());
			document.AppendLine(HeadLine04.Text());
			document.AppendLine(HeadLine05.Text());
			document.AppendLine(HeadLine06.Text());
			document.AppendLine(HeadLine07.Text());
			document.AppendLine(HeadLine08.Text());
			document.AppendLine(SegmentRequest.Text());
			document.AppendLine(HeadLine09.Text());
			document.AppendLine(HeadLine10.Text());
			document.AppendLine(HeadLine11.Text());
			document.AppendLine(HeadLine12.Text());
			document.AppendLine(MatrixCell.Text());
			document.AppendLine(HeadLine13.Text());
			document.AppendLine(HeadLine14.Text());
			return document.ToString();
		}
		/// <summary>
		/// Used by the home, help and registration pages. The search results page closes with its
		/// own lines instead.
		/// </summary>
		private static string getFooter()
		{
			System.Text.StringBuilder document=
				new System.Text.StringBuilder();
			document.Append(CommonLine02.Text());
			document.Append(CommonLine01.Text());
			document.Append(FootLine01.Text());
			document.Append(FootLine02.Text());
			document.Append(FootLine03.Text());
			document.Append(FootLine04.Text());
			document.Append(Marker14.Text());
			document.Append(FootLine05.Text());
			document.AppendLine(CommonLine03.Text());
			document.AppendLine(FootLine06.Text());
			document.AppendLine(FootLine07.Text());
			return document.ToString();
		}
		/// <summary>
		/// Home and help pages share the same opening block after the header and differ only in
		/// what follows it.
		/// </summary>
		private string getHomeInfo()
		{
			System.Text.StringBuilder document=
				new System.Text.StringBuilder();
			document.Append(getHeader());
			document.AppendLine(CommonLine04.Text());
			document.Append(CommonLine02.Text());
			document.Append(GroupItem6.Text());
			document.Append(CommonLine05.Text());
			document.Append(CommonLine06.Text());
			document.Append(CommonLine07.Text());
			document.Append(CommonLine08.Text());
			document.Append(Context11.Text());
			document.Append(CommonLine09.Text());
			document.AppendLine(CommonLine03.Text());
			document.AppendLine(CommonLine01.Text());
			document.Append(HomeLine01.Text());
			document.Append(HomeLine02.Text());
			document.Append(HomeLine03.Text());
			document.Append(HomeLine04.Text());
			document.Append(HomeLine05.Text());
			document.Append(HomeLine06.Text());
			document.Append(HomeLine07.Text());
			document.Append(HomeLine08.Text());
			document.AppendLine(CommonLine03.Text());
			document.Append(getFooter());
			return document.ToString();
		}
		private string getHelpInfo()
		{
			System.Text.StringBuilder document=
				new System.Text.StringBuilder();
			document.Append(getHeader());
			document.AppendLine(CommonLine04.Text());
			document.Append(CommonLine02.Text());
			document.Append(GroupItem6.Text());
			document.Append(CommonLine05.Text());
			document.Append(CommonLine06.Text());
			document.Append(CommonLine07.Text());
			document.Append(CommonLine08.Text());
			document.Append(Context11.Text());
			document.Append(CommonLine09.Text());
			document.AppendLine(CommonLine03.Text());
			document.AppendLine(HelpLine01.Text());
			document.AppendLine(HelpLine02.Text());
			document.AppendLine(HelpLine03.Text());
			document.AppendLine(HelpLine04.Text());
			document.AppendLine(HelpLine05.Text());
			document.AppendLine(HelpLine06.Text());
			document.AppendLine(HelpLine07.Text());
			document.AppendLine(HelpLine08.Text());
			document.AppendLine(HelpLine09.Text());
			document.AppendLine(HelpLine10.Text());
			document.AppendLine(HelpLine11.Text());
			document.AppendLine(HelpLine12.Text());
			document.AppendLine(HelpLine13.Text());
			document.AppendLine(HelpLine14.Text());
			document.AppendLine(HelpLine15.Text());
			document.AppendLine(HelpLine16.Text());
			document.AppendLine(HelpLine17.Text());
			document.AppendLine(CommonLine01.Text());
			document.AppendLine(HelpLine18.Text());
			document.AppendLine(HelpLine19.Text());
			document.AppendLine(MessageSource.Text());
			document.AppendLine(HelpLine20.Text());
			document.AppendLine(HelpLine21.Text());
			document.AppendLine(HelpLine22.Text());
			document.AppendLine(HelpLine23.Text());
			document.AppendLine(HelpLine24.Text());
			document.AppendLine(HelpLine25.Text());
			document.AppendLine(Snapshot3.Text());
			document.AppendLine(CommonLine01.Text());
			document.AppendLine(HelpLine26.Text());
			document.AppendLine(HelpLine27.Text());
			document.AppendLine(HelpLine28.Text());
			document.AppendLine(HelpLine29.Text());
			document.AppendLine(HelpLine30.Text());
			document.AppendLine(HelpLine31.Text());
			document.AppendLine(Token21.Text());
			document.AppendLine(HelpLine32.Text());
			document.AppendLine(HelpLine33.Text());
			document.AppendLine(HelpLine34.Text());
			document.AppendLine(HelpLine35.Text());
			document.AppendLine(HelpLine36.Text());
			// HelpLine31 and HelpLine05 are appended a second time near the end of the help page.
			document.AppendLine(HelpLine31.Text());
			document.AppendLine(HelpLine05.Text());
			document.AppendLine(CommonLine12.Text());
			document.Append(getFooter());
			return document.ToString();
		}
		/// <summary>
		/// GetMachineKey is called twice, and its value is placed in two spots of the same line.
		/// </summary>
		private string getRegInfo()
		{
			System.Text.StringBuilder document=
				new System.Text.StringBuilder();
			document.Append(getHeader());
			document.AppendLine(RegLine01.Text());
			document.AppendLine(CommonLine01.Text());
			document.Append(RegLine02.Text());
			document.Append(RegLine03.Text());
			document.AppendLine(RegLine04.Text());
			document.AppendLine(RegLine05.Text());
			document.AppendLine(CommonLine01.Text());
			document.AppendLine(RegLine06.Text());
			document.AppendLine(RegLine07.Text()+HardwareId.GetMachineKey()+
				RegLine08.Text()+HardwareId.GetMachineKey()+RegLine09.Text());
			document.AppendLine(RegLine10.Text());
			document.AppendLine(RegLine11.Text());
			document.AppendLine(RegLine12.Text());
			document.AppendLine(CommonLine12.Text());
			document.Append(CommonLine01.Text());
			document.AppendLine(RegLine13.Text());
			document.AppendLine(CommonLine11.Text());
			document.AppendLine(RegLine14.Text());
			document.AppendLine(RegLine15.Text());
			document.AppendLine(RegLine16.Text());
			document.AppendLine(RegLine17.Text());
			document.AppendLine(CommonLine10.Text());
			document.Append(getFooter());
			return document.ToString();
		}
		/// <summary>
		/// Runs every 50 ms once loading has succeeded. The element named by TickText01 takes
		/// priority, and the TickText02 element is checked only when the first is absent.
		/// </summary>
		private void Timer1_Tick(object sender,EventArgs e)
		{
			if(webBrowser1==null)
			{
				return;
			}
			if(webBrowser1.Document==null)
			{
				return;
			}
			HtmlElement element=webBrowser1.Document.GetElementById(TickText01.Text());
			string request;
			string[] parts;
			string details;
			if(element==null)
			{
				element=webBrowser1.Document.GetElementById(TickText02.Text());
				if(element!=null)
				{
					string registration=element.GetAttribute(ModelResult.Text());
					if(registration.Length>0)
					{
						// The attribute is cleared before the value is checked, so a rejected
						// value is dropped and not retried on the next tick.
						element.SetAttribute(ModelResult.Text(),"");
						string[] regParts=registration.Split(new char[]{'|'});
						// The value is split on '|' and accepted only when the part count equals
						// Options7.Value() and the first two parts have exactly the lengths
						// TickNumber01 and TickNumber02 give. Anything else is ignored without a
						// message.
						if(regParts.Length==Options7.Value()&&regParts[0].Length==TickNumber01.Value()&&regParts[1].Length==TickNumber02.Value())
						{
							ClassificationCache.AddEntry(this.Text,regParts[0],regParts[1]);
							// Success disables button3, re-renders the home page and confirms.
							// Otherwise the ValueItem message is shown and button3 keeps its
							// state.
							if(ClassificationCache.VerifyFirstEntry(this.Text))
							{
								button3.Text=TickText03.Text();
								button3.Enabled=false;
								webBrowser1.DocumentText=getHomeInfo();
								MessageBox.Show(TickText04.Text());
								return;
							}
							MessageBox.Show(ValueItem.Text());
						}
					}
				}
				return;
			}
			request=element.GetAttribute(ModelResult.Text());
			if(request.Length<1)
			{
				return;
			}
			// Clearing the attribute before parsing means a malformed request fails only once and
			// is not seen again on later ticks.
			element.SetAttribute(ModelResult.Text(),"");
			parts=request.Split(new char[]{':'});
			// The request has the form "row:index". The part before the colon picks the target
			// element id suffix, and the part after is parsed as an index into tariffItems. A
			// request without a colon, or with a non-numeric index, throws inside the tick.
			details=tariffItems[int.Parse(parts[1])].BuildDetails();
			// The details HTML replaces the inner content of the element whose id is TickText05
			// followed by the row part of the request.
			webBrowser1.Document.GetElementById(TickText05.Text()+parts[0]).InnerHtml=details;
		}
		/// <summary>
		/// Called only after LoadRepository succeeds. It also sets
		/// ClassificationCache.ResolveDescription to CandidateLookup.Describe.
		/// </summary>
		private void InitWebBrowser()
		{
			webBrowser1.IsWebBrowserContextMenuEnabled=false;
			webBrowser1.AllowNavigation=true;
			webBrowser1.AllowWebBrowserDrop=true;
			ClassificationCache.ResolveDescription=
				new ResolverCallback(CandidateLookup.Describe);
			// Together with Window_Error, this keeps script errors in the rendered pages from
			// showing dialogs.
			webBrowser1.ScriptErrorsSuppressed=true;
			webBrowser1.WebBrowserShortcutsEnabled=true;
		}
		private void Window_Error(object sender,HtmlElementErrorEventArgs e)
		{
			// Marking the error as handled stops the browser from reporting it further.
			e.Handled=true;
		}
		/// <summary>
		/// Runs after every DocumentText assignment. Each new document has its own window, so the
		/// error handler is attached again each time.
		/// </summary>
		private void webBrowser1_DocumentCompleted(object sender,
			WebBrowserDocumentCompletedEventArgs e)
		{
			WebBrowser _webBrowser1=(WebBrowser)sender;
			if(_webBrowser1==null)
			{
				return;
			}
			if(_webBrowser1.Document==null)
			{
				return;
			}
			_webBrowser1.Document.Window.Error+=new HtmlElementErrorEventHandler(Window_Error);
			HashCalculator.Seed=this.Text.Length;
			// button3 stays enabled only while VerifyFirstEntry reports false for the current
			// title.
			button3.Enabled=!ClassificationCache.VerifyFirstEntry(this.Text);
		}
		/// <summary>
		/// Shows the registration page, the same page SearchFor shows when the first result has a
		/// negative Index.
		/// </summary>
		private void button3_Click(object sender,EventArgs e)
		{
			webBrowser1.DocumentText=getRegInfo();
		}
	}
}
