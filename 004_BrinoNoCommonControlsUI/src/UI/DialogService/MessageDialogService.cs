using System.IO;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BrinoNo.CommonControls.UI.DialogService
{
    public class MessageDialogService : IMessageDialogService
    {
        public MessageDialogResult ShowYesAppyToAllNoDialog(string caption, string message)
        {
            using (var form = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, AutoSize = true, MinimizeBox = false, MaximizeBox = false })
            {
                var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.LeftToRight };
                panel.Controls.Add(new Label { Text = message, AutoSize = true, MaximumSize = new System.Drawing.Size(400, 0) });
                panel.SetFlowBreak(panel.Controls[0], true);
                panel.Controls.Add(new Button { Text = Ac.Mui.Localization.GetString("globalCaptionYes", "Yes"), DialogResult = DialogResult.Yes });
                panel.Controls.Add(new Button { Text = Ac.Mui.Localization.GetString("globalCaptionYesToAll", "Yes to all"), DialogResult = DialogResult.Retry });
                panel.Controls.Add(new Button { Text = Ac.Mui.Localization.GetString("globalCaptionNo", "No"), DialogResult = DialogResult.No });
                form.Controls.Add(panel);
                switch (form.ShowDialog())
                {
                    case DialogResult.Yes: return MessageDialogResult.Yes;
                    case DialogResult.Retry: return MessageDialogResult.YesToAll;
                    case DialogResult.No: return MessageDialogResult.No;
                    default: return MessageDialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// A report with its image beside the text and an OK button; OK gives the result reported,
        /// closing the window Cancel.
        /// </summary>
        public MessageDialogResult ShowOkDialogWithImage(string caption, string message, MessageDialogResult result, ImageSource image, BitmapImage icon)
        {
            using (var form = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, AutoSize = true, MinimizeBox = false, MaximizeBox = false })
            {
                var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.LeftToRight };
                if ((image as BitmapImage)?.StreamSource is Stream stream)
                {
                    stream.Position = 0;
                    panel.Controls.Add(new PictureBox { Image = new System.Drawing.Bitmap(stream), SizeMode = PictureBoxSizeMode.AutoSize });
                }
                panel.Controls.Add(new Label { Text = message, AutoSize = true, MaximumSize = new System.Drawing.Size(400, 0) });
                panel.SetFlowBreak(panel.Controls[panel.Controls.Count - 1], true);
                panel.Controls.Add(new Button { Text = Ac.Mui.Localization.GetString("globalCaptionOk", "OK"), DialogResult = DialogResult.OK });
                form.Controls.Add(panel);
                return form.ShowDialog() == DialogResult.OK ? result : MessageDialogResult.Cancel;
            }
        }
    }
}
