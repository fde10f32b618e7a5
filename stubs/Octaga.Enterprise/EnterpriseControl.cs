// Stands in for Octaga.Enterprise's EnterpriseControl and Browser (a 3D renderer no registry serves
// here): a WinForms control that "loads" a model file (it checks the file exists and makes an empty
// scene for it), raises the browser events and draws a plain placeholder instead of the 3D view.
// The developer name and key are kept as given; the stand-in unlocks nothing with them.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Octaga.Enterprise
{
    public enum BrowserEventType
    {
        NewModel,
        FailedToLoadModel,
        ModelClosed
    }

    public class BrowserEventArgs : EventArgs
    {
        public BrowserEventArgs(BrowserEventType eventType)
        {
            EventType = eventType;
        }

        public BrowserEventType EventType { get; }
    }

    public class RenderSettings
    {
        public bool AntiAliasing { get; set; }
    }

    public class Browser
    {
        private readonly Control owner;
        private Model model;

        internal Browser(Control owner)
        {
            this.owner = owner;
        }

        public event EventHandler<BrowserEventArgs> BrowserChanged;

        public Model GetModel() => model;

        /// <summary>
        /// Loads the model at the path or file URL: a missing file raises FailedToLoadModel,
        /// otherwise the new (empty) scene replaces the old one and NewModel is raised.
        /// </summary>
        public void LoadURL(string url)
        {
            var path = Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : url;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                BrowserChanged?.Invoke(this, new BrowserEventArgs(BrowserEventType.FailedToLoadModel));
                return;
            }

            model = new Model(path);
            owner.Invalidate();
            BrowserChanged?.Invoke(this, new BrowserEventArgs(BrowserEventType.NewModel));
        }

        public void ReplaceModel(Model newModel)
        {
            model = newModel;
            owner.Invalidate();
            BrowserChanged?.Invoke(this, new BrowserEventArgs(newModel == null ? BrowserEventType.ModelClosed : BrowserEventType.NewModel));
        }
    }

    public class EnterpriseControl : UserControl
    {
        private readonly Browser browser;
        private readonly RenderSettings renderSettings = new RenderSettings();

        public EnterpriseControl()
        {
            browser = new Browser(this);
            BackColor = Color.FromArgb(64, 64, 64);
            DoubleBuffered = true;
        }

        public string DeveloperName { get; private set; }

        public string DeveloperKey { get; private set; }

        public int MemoryCanUse { get; private set; }

        public void SetDeveloperKey(string developerName, string developerKey)
        {
            DeveloperName = developerName;
            DeveloperKey = developerKey;
        }

        public RenderSettings GlobalRenderSettings() => renderSettings;

        public Browser GetBrowser() => browser;

        public void SetMemoryCanUse(int megabytes) => MemoryCanUse = megabytes;

        /// <summary>
        /// Saves what the control shows as a JPEG file.
        /// </summary>
        public bool TakeScreenshot(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || Width <= 0 || Height <= 0) return false;
            try
            {
                using var bitmap = new Bitmap(Width, Height);
                DrawToBitmap(bitmap, new Rectangle(0, 0, Width, Height));
                bitmap.Save(fileName, ImageFormat.Jpeg);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Runtime.InteropServices.ExternalException)
            {
                return false;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var model = browser.GetModel();
            var text = model == null ? "3D view: no model" : "3D view: " + Path.GetFileName(model.Url);
            TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
