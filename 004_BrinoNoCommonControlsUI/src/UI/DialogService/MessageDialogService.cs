using System.Windows.Forms;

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
    }
}
