/*
 * Scales a form's controls with its client area: controllInitializeSize records the client size
 * and, recursively, each nested control's bounds and font size, and controlAutoSize rebuilds every
 * control from those stored originals, so repeated resizes never compound rounding.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoVia
{
    /// <summary>
    /// 窗口控件自适应 / Records every control's bounds and font once, then scales them by the
    /// form's client size against the recorded one.
    /// </summary>
    class AutoSizeFormClass
    {
        struct controlRect
        {
            public Rectangle bounds;
            public float fontSize;
        }

        Dictionary<Control, controlRect> oldCtrl = new Dictionary<Control, controlRect>();
        Size oldSize;

        public void controllInitializeSize(Control mForm)
        {
            // Only the first call records, so the first layout stays the baseline.
            if (oldCtrl.Count > 0)
                return;
            oldSize = mForm.ClientSize;
            AddControl(mForm);
        }

        void AddControl(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                controlRect r;
                r.bounds = c.Bounds;
                r.fontSize = c.Font.Size;
                oldCtrl[c] = r;
                if (c.Controls.Count > 0)
                    AddControl(c);
            }
        }

        public void controlAutoSize(Control mForm)
        {
            // A zero recorded size would divide by zero and a zero current size would collapse
            // every control, so both return early.
            if (oldCtrl.Count == 0 || oldSize.Width == 0 || oldSize.Height == 0
                || mForm.ClientSize.Width == 0 || mForm.ClientSize.Height == 0)
                return;
            float wScale = (float)mForm.ClientSize.Width / oldSize.Width;
            float hScale = (float)mForm.ClientSize.Height / oldSize.Height;
            foreach (KeyValuePair<Control, controlRect> kv in oldCtrl)
            {
                Rectangle b = kv.Value.bounds;
                // Recorded 400x300 now shown at 800x450 gives scales 2 and 1.5, so bounds
                // (10,20,100,30) become (20,30,200,45).
                kv.Key.Bounds = new Rectangle((int)(b.Left * wScale), (int)(b.Top * hScale),
                    (int)(b.Width * wScale), (int)(b.Height * hScale));
                // Fonts follow the smaller scale, so 9 becomes 13.5 above; a new Font is made only
                // for changes over 0.1.
                float size = kv.Value.fontSize * System.Math.Min(wScale, hScale);
                if (size > 0 && System.Math.Abs(kv.Key.Font.Size - size) > 0.1f)
                    kv.Key.Font = new Font(kv.Key.Font.FontFamily, size, kv.Key.Font.Style);
            }
        }
    }
}
