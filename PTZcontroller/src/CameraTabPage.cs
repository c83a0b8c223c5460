/*
 * Builds a two-column form of labelled fields for one camera and binds it to a CameraSettingsData
 * object. The CameraSettings setter copies the object's values into the fields. Only after that
 * does the constructor attach handlers that write every field change straight back to the same
 * object, so edits take effect at once with no save step. Renaming the camera also retitles the
 * tab.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CameraControlLib;

namespace CameraSettings
{
    /// <summary>
    /// A tab of the camera manager: fields to edit one camera, written straight into its settings
    /// object; the tab's text follows the camera's name and its image is the delete icon.
    /// </summary>
    public class CameraTabPage : TabPage
    {
        private readonly TextBox tbName = new TextBox();
        private readonly TextBox tbIP = new TextBox();
        private readonly ComboBox cbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox tbUserName = new TextBox();
        private readonly TextBox tbPassword = new TextBox { UseSystemPasswordChar = true };
        private readonly CheckBox cbEnableAudio = new CheckBox { Text = "Audio" };
        private readonly CheckBox cbActive = new CheckBox { Text = "Active" };
        private CameraSettingsData _cameraSettings;

        /// <summary>
        /// Only the name is given here; every other field keeps CameraSettingsData's defaults, such
        /// as Active true and empty strings.
        /// </summary>
        public CameraTabPage(string name, int imageIndex)
            : this(new CameraSettingsData { CameraName = name }, imageIndex)
        {
        }

        public CameraTabPage(CameraSettingsData cameraSettings, int imageIndex)
        {
            ImageIndex = imageIndex;
            UseVisualStyleBackColor = true;
            // The items are boxed enum values, so SelectedItem can be set from and cast back to a
            // CameraType directly.
            cbType.Items.AddRange(Enum.GetValues(typeof(CameraType)).Cast<object>().ToArray());

            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(6) };
            // The label column is a fixed 80 pixels and the field column takes the rest of the
            // width.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "Name", tbName);
            AddRow(table, "IP address", tbIP);
            AddRow(table, "Type", cbType);
            AddRow(table, "User", tbUserName);
            AddRow(table, "Password", tbPassword);
            AddRow(table, string.Empty, cbEnableAudio);
            AddRow(table, string.Empty, cbActive);
            Controls.Add(table);

            // The fields are filled before any handler is attached, so this first fill does not
            // write back. On later setter calls the handlers do fire, but they only write the
            // values just read into the new object.
            CameraSettings = cameraSettings;
            // Text takes the result of the inner assignment, so the tab title and CameraName
            // change together on each keystroke.
            tbName.TextChanged += (s, e) => Text = _cameraSettings.CameraName = tbName.Text;
            tbIP.TextChanged += (s, e) => _cameraSettings.IP = tbIP.Text;
            cbType.SelectedIndexChanged += (s, e) => _cameraSettings.CameraType = (CameraType)cbType.SelectedItem;
            tbUserName.TextChanged += (s, e) => _cameraSettings.UserName = tbUserName.Text;
            tbPassword.TextChanged += (s, e) => _cameraSettings.Password = tbPassword.Text;
            cbEnableAudio.CheckedChanged += (s, e) => _cameraSettings.EnableAudio = cbEnableAudio.Checked;
            cbActive.CheckedChanged += (s, e) => _cameraSettings.Active = cbActive.Checked;
        }

        /// <summary>
        /// The tab's one settings object; the fields show and edit it.
        /// </summary>
        public CameraSettingsData CameraSettings
        {
            get { return _cameraSettings; }
            set
            {
                // This is stored before the fields are set because the attached handlers write
                // into _cameraSettings as each field changes.
                _cameraSettings = value;
                Text = value.CameraName;
                tbName.Text = value.CameraName;
                tbIP.Text = value.IP;
                cbType.SelectedItem = value.CameraType;
                tbUserName.Text = value.UserName;
                tbPassword.Text = value.Password;
                cbEnableAudio.Checked = value.EnableAudio;
                cbActive.Checked = value.Active;
            }
        }

        /// <summary>
        /// Mono does not show a page inserted at the selected index, as the camera manager inserts
        /// a new camera: once it is in place, the tab is selected anew.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            TabControl tabs = Parent as TabControl;
            if (tabs != null && tabs.IsHandleCreated)
            {
                // The check is deferred until the insertion that changed Parent has finished. It
                // is skipped entirely while the TabControl has no handle.
                tabs.BeginInvoke((MethodInvoker)delegate
                {
                    if (tabs.SelectedTab == this && !Visible)
                    {
                        // Selecting the last page first makes the next assignment a real change of
                        // selection, which shows this page.
                        tabs.SelectedIndex = tabs.TabPages.Count - 1;
                        tabs.SelectedTab = this;
                    }
                });
            }
        }

        /// <summary>
        /// This depends on the two-column table: each call adds a label and then a field, which
        /// fill one row, in call order.
        /// </summary>
        private static void AddRow(TableLayoutPanel table, string label, Control field)
        {
            field.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = label, Anchor = AnchorStyles.Left, AutoSize = true });
            table.Controls.Add(field);
        }
    }
}
