using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace InputDialogs
{
    /// <summary>
    /// 输入法设置: the input-language settings that Comm holds, saved in the INI file at
    /// Comm.ConfigFile (section and keys named after the Comm fields, a list as one value).
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing.ActivationLicenseProvider))]
    public class ShuRuFaSheZhi : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ComboBox comboChinese;
        private System.Windows.Forms.ComboBox comboEnglish;
        private System.Windows.Forms.CheckBox checkNotUsed;
        private System.Windows.Forms.CheckBox checkSystemInputBox;
        private System.Windows.Forms.CheckBox checkCommandShow;
        private System.Windows.Forms.TextBox textDefaultEN;
        private System.Windows.Forms.TextBox textDefaultCN;
        private System.Windows.Forms.TextBox textAdditionalCN;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        private const char ListSeparator = ',';

        static ShuRuFaSheZhi() => System.ComponentModel.LicenseManager.Validate(typeof(ShuRuFaSheZhi));

        public ShuRuFaSheZhi()
        {
            InitializeComponent();

            foreach (InputLanguage language in InputLanguage.InstalledInputLanguages)
            {
                comboChinese.Items.Add(language.Culture.DisplayName);
                comboEnglish.Items.Add(language.Culture.DisplayName);
            }
            comboChinese.SelectedIndex = Comm.ShuRuFa_ChineseIndex < comboChinese.Items.Count ? Comm.ShuRuFa_ChineseIndex : 0;
            comboEnglish.SelectedIndex = Comm.ShuRuFa_EnglishIndex < comboEnglish.Items.Count ? Comm.ShuRuFa_EnglishIndex : 0;
            checkNotUsed.Checked = Comm.ShuRuFa_NotUsed != 0;
            checkSystemInputBox.Checked = Comm.ShuRuFa_SystemInputBox != 0;
            checkCommandShow.Checked = Comm.ShuRuFa_CommandShow != 0;
            textDefaultEN.Text = string.Join(Environment.NewLine, Comm.ShuRuFa_DefaultCommand2EN);
            textDefaultCN.Text = string.Join(Environment.NewLine, Comm.ShuRuFa_DefaultCommand2CN);
            textAdditionalCN.Text = string.Join(Environment.NewLine, Comm.ShuRuFa_AdditionalCommand2CN);
        }

        /// <summary>
        /// Reads the saved settings into Comm; what the file lacks keeps Comm's current value.
        /// </summary>
        public static void LoadSettings()
        {
            ConfigFile ini = new ConfigFile(Comm.ConfigFile);
            Comm.ShuRuFa_ChineseIndex = ini.ReadIntValue(nameof(Comm), nameof(Comm.ShuRuFa_ChineseIndex), Comm.ShuRuFa_ChineseIndex);
            Comm.ShuRuFa_EnglishIndex = ini.ReadIntValue(nameof(Comm), nameof(Comm.ShuRuFa_EnglishIndex), Comm.ShuRuFa_EnglishIndex);
            Comm.ShuRuFa_NotUsed = ini.ReadIntValue(nameof(Comm), nameof(Comm.ShuRuFa_NotUsed), Comm.ShuRuFa_NotUsed);
            Comm.ShuRuFa_SystemInputBox = ini.ReadIntValue(nameof(Comm), nameof(Comm.ShuRuFa_SystemInputBox), Comm.ShuRuFa_SystemInputBox);
            Comm.ShuRuFa_CommandShow = ini.ReadIntValue(nameof(Comm), nameof(Comm.ShuRuFa_CommandShow), Comm.ShuRuFa_CommandShow);
            Comm.ShuRuFa_DefaultCommand2EN = ReadList(ini, nameof(Comm.ShuRuFa_DefaultCommand2EN), Comm.ShuRuFa_DefaultCommand2EN);
            Comm.ShuRuFa_DefaultCommand2CN = ReadList(ini, nameof(Comm.ShuRuFa_DefaultCommand2CN), Comm.ShuRuFa_DefaultCommand2CN);
            Comm.ShuRuFa_AdditionalCommand2CN = ReadList(ini, nameof(Comm.ShuRuFa_AdditionalCommand2CN), Comm.ShuRuFa_AdditionalCommand2CN);
        }

        private static List<string> ReadList(ConfigFile ini, string key, List<string> current)
        {
            return ini.ReadStrValue(nameof(Comm), key, string.Join(ListSeparator.ToString(), current)).Split(new char[] { ListSeparator }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// One command name to a line, upper-cased as EventHandlerFun compares them.
        /// </summary>
        private static List<string> Commands(TextBox box)
        {
            return box.Lines.Select(line => line.Trim().ToUpper()).Where(line => line.Length > 0).ToList();
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            Comm.ShuRuFa_ChineseIndex = comboChinese.SelectedIndex;
            Comm.ShuRuFa_EnglishIndex = comboEnglish.SelectedIndex;
            Comm.ShuRuFa_NotUsed = checkNotUsed.Checked ? 1 : 0;
            Comm.ShuRuFa_SystemInputBox = checkSystemInputBox.Checked ? 1 : 0;
            Comm.ShuRuFa_CommandShow = checkCommandShow.Checked ? 1 : 0;
            Comm.ShuRuFa_DefaultCommand2EN = Commands(textDefaultEN);
            Comm.ShuRuFa_DefaultCommand2CN = Commands(textDefaultCN);
            Comm.ShuRuFa_AdditionalCommand2CN = Commands(textAdditionalCN);

            ConfigFile ini = new ConfigFile(Comm.ConfigFile);
            ini.WriteIntValue(nameof(Comm), nameof(Comm.ShuRuFa_ChineseIndex), Comm.ShuRuFa_ChineseIndex);
            ini.WriteIntValue(nameof(Comm), nameof(Comm.ShuRuFa_EnglishIndex), Comm.ShuRuFa_EnglishIndex);
            ini.WriteIntValue(nameof(Comm), nameof(Comm.ShuRuFa_NotUsed), Comm.ShuRuFa_NotUsed);
            ini.WriteIntValue(nameof(Comm), nameof(Comm.ShuRuFa_SystemInputBox), Comm.ShuRuFa_SystemInputBox);
            ini.WriteIntValue(nameof(Comm), nameof(Comm.ShuRuFa_CommandShow), Comm.ShuRuFa_CommandShow);
            ini.WriteStrValue(nameof(Comm), nameof(Comm.ShuRuFa_DefaultCommand2EN), string.Join(ListSeparator.ToString(), Comm.ShuRuFa_DefaultCommand2EN));
            ini.WriteStrValue(nameof(Comm), nameof(Comm.ShuRuFa_DefaultCommand2CN), string.Join(ListSeparator.ToString(), Comm.ShuRuFa_DefaultCommand2CN));
            ini.WriteStrValue(nameof(Comm), nameof(Comm.ShuRuFa_AdditionalCommand2CN), string.Join(ListSeparator.ToString(), Comm.ShuRuFa_AdditionalCommand2CN));
            Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private static Label AddLabel(Control parent, string text, int x, int y)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new System.Drawing.Point(x, y);
            label.Text = text;
            parent.Controls.Add(label);
            return label;
        }

        private void InitializeComponent()
        {
            this.comboChinese = new System.Windows.Forms.ComboBox();
            this.comboEnglish = new System.Windows.Forms.ComboBox();
            this.checkNotUsed = new System.Windows.Forms.CheckBox();
            this.checkSystemInputBox = new System.Windows.Forms.CheckBox();
            this.checkCommandShow = new System.Windows.Forms.CheckBox();
            this.textDefaultEN = new System.Windows.Forms.TextBox();
            this.textDefaultCN = new System.Windows.Forms.TextBox();
            this.textAdditionalCN = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            AddLabel(this, "中文输入法", 12, 15);
            this.comboChinese.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboChinese.Location = new System.Drawing.Point(110, 12);
            this.comboChinese.Name = "comboChinese";
            this.comboChinese.Size = new System.Drawing.Size(250, 20);
            this.comboChinese.TabIndex = 0;

            AddLabel(this, "英文输入法", 12, 43);
            this.comboEnglish.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboEnglish.Location = new System.Drawing.Point(110, 40);
            this.comboEnglish.Name = "comboEnglish";
            this.comboEnglish.Size = new System.Drawing.Size(250, 20);
            this.comboEnglish.TabIndex = 1;

            this.checkNotUsed.AutoSize = true;
            this.checkNotUsed.Location = new System.Drawing.Point(12, 70);
            this.checkNotUsed.Name = "checkNotUsed";
            this.checkNotUsed.TabIndex = 2;
            this.checkNotUsed.Text = "不切换输入法";

            this.checkSystemInputBox.AutoSize = true;
            this.checkSystemInputBox.Location = new System.Drawing.Point(130, 70);
            this.checkSystemInputBox.Name = "checkSystemInputBox";
            this.checkSystemInputBox.TabIndex = 3;
            this.checkSystemInputBox.Text = "使用系统输入框";

            this.checkCommandShow.AutoSize = true;
            this.checkCommandShow.Location = new System.Drawing.Point(260, 70);
            this.checkCommandShow.Name = "checkCommandShow";
            this.checkCommandShow.TabIndex = 4;
            this.checkCommandShow.Text = "显示命令";

            AddLabel(this, "英文命令", 12, 100);
            AddLabel(this, "中文命令", 130, 100);
            AddLabel(this, "附加中文命令", 248, 100);
            TextBox[] lists = { this.textDefaultEN, this.textDefaultCN, this.textAdditionalCN };
            string[] names = { "textDefaultEN", "textDefaultCN", "textAdditionalCN" };
            for (int i = 0; i < lists.Length; i++)
            {
                lists[i].Multiline = true;
                lists[i].AcceptsReturn = true;
                lists[i].ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
                lists[i].Location = new System.Drawing.Point(12 + i * 118, 118);
                lists[i].Name = names[i];
                lists[i].Size = new System.Drawing.Size(110, 150);
                lists[i].TabIndex = 5 + i;
            }

            this.buttonOK.Location = new System.Drawing.Point(204, 280);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 25);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "确定";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);

            this.buttonCancel.Location = new System.Drawing.Point(285, 280);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);

            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 317);
            this.Controls.Add(this.comboChinese);
            this.Controls.Add(this.comboEnglish);
            this.Controls.Add(this.checkNotUsed);
            this.Controls.Add(this.checkSystemInputBox);
            this.Controls.Add(this.checkCommandShow);
            this.Controls.AddRange(lists);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShuRuFaSheZhi";
            this.Text = "输入法设置";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
