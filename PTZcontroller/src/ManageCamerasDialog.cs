/*
 * Keeps a list of camera configurations as tab pages in a TabControl, with every camera tab placed
 * before a fixed "Add Camera" tab that stays last. Clicking that tab adds a camera, and clicking
 * the icon area at the left of a camera tab removes it after confirmation. LoadSettings and
 * SaveSettings move the settings to and from an XML file under the user's application-data folder.
 * Callers reach per-camera settings and target PTZ positions by tab index, and ActiveCameras turns
 * active tabs into PtzCamera objects for recording.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.IO;
using CameraSettings;

using CameraControlLib;

using RecordingServerBase;

namespace PTZcontroller
{
    /// <summary>
    /// A Camera with a timer slot and a ViewIndex, which ActiveCameras sets to the camera's
    /// position in the exported list.
    /// </summary>
    public class PtzCamera : Camera
    {
        public System.Timers.Timer RecordingTimer { get; set; }
        public int ViewIndex { get; set; }
    }
    /// <summary>
    /// Camera manager dialog
    /// Uses PTZ
    /// </summary>
    public partial class ManageCamerasDialog : Form
    {
        public ManageCamerasDialog()
        {
            InitializeComponent();

            // Ensures tcCameras.Handle exists
            IntPtr p = tcCameras.Handle;
        }

        /// <summary>
        /// Number of configured cameras
        /// </summary>
        public int Count
        {
            // The last page is always the "Add Camera" tab, so it is left out of the count.
            get { return tcCameras.TabPages.Count - 1; }
        }

        public PTZ GetTargetPTZ(int cameraID, int number)
        {
            // Camera indexes are tab indexes, and the bound excludes the Add tab at index Count.
            // An out-of-range camera gives null, but number is not checked here.
            if (cameraID >= 0 && cameraID < this.Count)
            {
                CameraTabPage tpc = tcCameras.TabPages[cameraID] as CameraTabPage;

                return tpc.CameraSettings.TargetPTZ[number];
            }

            return null;
        }

        public void SetTargetPTZ(int cameraID, int number, PTZ ptz)
        {
            // An out-of-range cameraID is ignored silently and does not throw.
            if (cameraID >= 0 && cameraID < Count)
            {
                (tcCameras.TabPages[cameraID] as CameraTabPage).CameraSettings.TargetPTZ[number] = ptz.Clone();
            }
        }

        /// <summary>
        /// Indexer to the particular camera's settings
        /// </summary>
        public CameraSettingsData this[int number]
        {
            get
            {
                // The getter throws for a bad index, while the setter below ignores it.
                if (number >= 0 && number < Count)
                {
                    CameraTabPage tpc = tcCameras.TabPages[number] as CameraTabPage;
                    return tpc.CameraSettings;
                }

                throw new IndexOutOfRangeException("Camera index out of range");
            }
            set
            {
                if (number >= 0 && number < Count)
                {
                    CameraTabPage tpc = tcCameras.TabPages[number] as CameraTabPage;
                    tpc.CameraSettings = value;
                }
            }
        }

        /// <summary>
        /// Exports active cameras as PtzCamera objects that will be injected in Recording server 
        /// </summary>
        public List<PtzCamera> ActiveCameras
        {
            get
            {
                List<PtzCamera> lst = new List<PtzCamera>();
                // All pages are scanned. The Add tab fails the CameraTabPage cast and is skipped
                // by the null check.
                for (int i = 0; i < tcCameras.TabPages.Count; i++)
                {
                    CameraTabPage cp = tcCameras.TabPages[i] as CameraTabPage;
                    if (cp != null && cp.CameraSettings.Active)
                    {
                        PtzCamera c = new PtzCamera();

                        // Camera types other than these two leave Manufacturer at its default
                        // value.
                        switch (cp.CameraSettings.CameraType)
                        {
                            case CameraType.ONVIF:
                                c.Manufacturer = Camera.CameraManufacturerEnum.ONVIF;
                                break;
                            case CameraType.PANASONIC:
                                c.Manufacturer = Camera.CameraManufacturerEnum.Panasonic;
                                break;
                        }
                        // ViewIndex is taken from the list length before adding, so it counts only
                        // exported cameras. If tabs 0 and 2 are active and tab 1 is not, they get
                        // IDs 0 and 2 and ViewIndex 0 and 1.
                        c.ViewIndex = lst.Count;
                        // ID keeps the tab index, so it can be passed back to GetTargetPTZ or the
                        // indexer.
                        c.ID = i;
                        c.RecordingType = Camera.RecordingTypeEnum.OnDemand;
                        c.Password = cp.CameraSettings.Password;
                        c.Username = cp.CameraSettings.UserName;
                        c.Name = cp.CameraSettings.CameraName;
                        c.StreamIndex = 1;
                        c.EnableAudio = cp.CameraSettings.EnableAudio;
                        c.Show = true;
                        c.RecordingPath = @"P:\";

                        System.Net.IPAddress ip = System.Net.IPAddress.None;
                        // A camera whose IP text does not parse is dropped, and its ViewIndex is
                        // reused by the next exported camera.
                        if (IPAddress.TryParse(cp.CameraSettings.IP, out ip))
                        {
                            c.IP = ip;
                            lst.Add(c);
                        }                        
                    }
                }
                return lst;
            }
        }

        private void tcCameras_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // The hit test uses the current cursor position converted to tab-control coordinates.
            Point p = tcCameras.PointToClient(Control.MousePosition);
            for (int i = 0; i < tcCameras.TabPages.Count; i++)
            {
                Rectangle r = tcCameras.GetTabRect(i);
                if (r.Contains(p))   
                {
                    if (tcCameras.TabPages[i] == tpAddCamera)
                    {
                        AddNewCamera(null);
                        return;
                    }
                    else
                    {
                        // The remove area is a 16-pixel strip starting 6 pixels into the tab. For
                        // a tab whose left edge is at 100, clicks with x from 106 to 121 remove
                        // it.
                        Rectangle xr = new Rectangle(r.Left + 6, r.Y, 16, r.Height);
                        if (xr.Contains(p))
                        {
                            RemoveCameraAt(i, true);
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Adds new camera to the collection
        /// </summary>
        /// <param name="csd"></param>
        public void AddNewCamera(CameraSettingsData csd)
        {
            CameraTabPage cp = null;
            // This is the page count before insertion, and the Add tab is at index - 1. With two
            // cameras there are 3 pages, so the new tab goes in at 2, just before the Add tab, and
            // is selected.
            int index = tcCameras.TabPages.Count;
            if (csd == null)
                cp = new CameraTabPage("Unnamed Camera", ilIcons.Images.IndexOfKey("delete"));
            else
                cp = new CameraTabPage(csd, ilIcons.Images.IndexOfKey("delete"));
            tcCameras.TabPages.Insert(index - 1, cp);
            tcCameras.SelectedIndex = index - 1;
        }

        /// <summary>
        /// Removes camera Tab page at specific index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool RemoveCameraAt(int index, bool ask)
        {
            // The upper bound keeps the Add tab, the last page, from being removed.
            if (index < 0 || index >= tcCameras.TabPages.Count - 1)
                return false;

            if (ask)
                if (MessageBox.Show(this, "Are you sure you want to delete this camera?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return false;

            tcCameras.TabPages.Remove(tcCameras.TabPages[index]);

            // Selection moves to the previous tab. When index 0 is removed, index 0 is selected
            // again, which is the next camera or the Add tab if none is left.
            tcCameras.SelectedIndex = index - 1 < 0 ? 0 : index - 1 ;
            return true;
        }

        /// <summary>
        /// Loads camera settings from configuration
        /// </summary>
        public void LoadSettings()
        {
            // Remove all camera tabs
            while (tcCameras.TabPages.Count > 1)
                tcCameras.TabPages.RemoveAt(0);

            // If no file exists return
            if (!File.Exists(CameraSettingsPath))
                return;

            // Open file and read XML from it
            using (StreamReader sr = new StreamReader(CameraSettingsPath))
            {
                // No exception is caught here, unlike SaveSettings, so read and parse errors reach
                // the caller. AddNewCamera inserts each entry before the Add tab, which keeps the
                // file's order.
                CameraSettingsDataCollection csdc = CameraSettingsDataCollection.FromXml(sr.ReadToEnd());
                foreach (CameraSettingsData d in csdc.SettingsData)
                {
                    AddNewCamera(d);
                }
            }

            // Select first Tab page
            tcCameras.SelectedIndex = 0;
        }

        /// <summary>
        /// Saves camera settings to configuration
        /// </summary>
        public void SaveSettings()
        {
            // All settings are saved to CameraSettings.xml in the product's folder under %appdata%
            try
            {
                // CreateDirectory does nothing if the folder already exists. The StreamWriter then
                // replaces the whole file.
                Directory.CreateDirectory(Path.GetDirectoryName(CameraSettingsPath));
                using (StreamWriter sw = new StreamWriter(CameraSettingsPath))
                {
                    CameraSettingsDataCollection csdc = new CameraSettingsDataCollection();
                    // The array holds one entry per camera tab, in tab order, leaving out the Add
                    // tab.
                    csdc.SettingsData = new CameraSettingsData[tcCameras.TabPages.Count - 1];
                    for (int i = 0; i < tcCameras.TabPages.Count - 1; i++)
                    {
                        csdc.SettingsData[i] = (tcCameras.TabPages[i] as CameraTabPage).CameraSettings;
                    }

                    sw.Write(CameraSettingsDataCollection.ToXml(csdc));
                }
            }
            catch
            {
                // Something went wrong while trying to save them ..
                MessageBox.Show(this, string.Format("Failed to save settings to file {0}", CameraSettingsPath), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private string CameraSettingsPath
        {
            get
            {
                // The path is ApplicationData\ProductName\CameraSettings.xml, and both loading and
                // saving use it.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.ProductName, "CameraSettings.xml");
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so Escape closes the dialog even when a child control
        /// has focus.
        /// </summary>
        private void ManageCamerasDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                this.Close();
        }
    }
}
