// Stand-in for the SuperToolTip control (Elsehemy.SuperToolTip): shows the tooltip set on a grid cell while the mouse is over it, drawing its header, body and footer image.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elsehemy
{
    public class SuperToolTip : Component
    {
        private const int Margin = 4;
        private readonly ToolTip _toolTip = new ToolTip { OwnerDraw = true };
        private readonly Dictionary<DataGridViewCell, SuperToolTipInfoWrapper> _cells = new Dictionary<DataGridViewCell, SuperToolTipInfoWrapper>();
        private SuperToolTipInfo _shown;

        public SuperToolTip(IContainer container)
        {
            container?.Add(this);
            _toolTip.Popup += (sender, e) => e.ToolTipSize = Measure(_shown);
            _toolTip.Draw += (sender, e) => Draw(e.Graphics, e.Bounds, _shown);
        }

        /// <summary>
        /// Shows the tooltips of the grid's cells as the mouse enters them.
        /// </summary>
        public void SetDG(DataGridView grid)
        {
            grid.CellMouseEnter += (sender, e) =>
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
                SuperToolTipInfoWrapper wrapper = GetSuperStuff(grid.Rows[e.RowIndex].Cells[e.ColumnIndex]);
                if (wrapper?.UseSuperToolTip != true || wrapper.SuperToolTipInfo == null) return;
                _shown = wrapper.SuperToolTipInfo;
                _toolTip.Show(_shown.BodyText ?? string.Empty, grid, grid.PointToClient(Cursor.Position) + new Size(16, 16));
            };
            grid.CellMouseLeave += (sender, e) => _toolTip.Hide(grid);
        }

        public void SetSuperStuff(DataGridViewCell cell, SuperToolTipInfoWrapper wrapper)
        {
            _cells[cell] = wrapper;
        }

        public SuperToolTipInfoWrapper GetSuperStuff(DataGridViewCell cell)
        {
            return _cells.TryGetValue(cell, out SuperToolTipInfoWrapper wrapper) ? wrapper : null;
        }

        private static Size Measure(SuperToolTipInfo info)
        {
            if (info == null) return new Size(1, 1);
            Size header = TextRenderer.MeasureText(info.HeaderText ?? string.Empty, info.HeaderFont ?? SystemFonts.DefaultFont);
            Size body = TextRenderer.MeasureText(info.BodyText ?? string.Empty, info.BodyFont ?? SystemFonts.DefaultFont);
            Size footer = info.ShowFooter && info.FooterImage != null ? info.FooterImage.Size : Size.Empty;
            int width = System.Math.Max(System.Math.Max(header.Width, body.Width), footer.Width) + 2 * Margin;
            return new Size(width, header.Height + body.Height + footer.Height + 4 * Margin);
        }

        private static void Draw(Graphics graphics, Rectangle bounds, SuperToolTipInfo info)
        {
            graphics.FillRectangle(SystemBrushes.Info, bounds);
            graphics.DrawRectangle(SystemPens.InfoText, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            if (info == null) return;
            int y = bounds.Y + Margin;
            Font headerFont = info.HeaderFont ?? new Font(SystemFonts.DefaultFont, FontStyle.Bold);
            TextRenderer.DrawText(graphics, info.HeaderText ?? string.Empty, headerFont, new Point(bounds.X + Margin, y), SystemColors.InfoText);
            y += TextRenderer.MeasureText(info.HeaderText ?? string.Empty, headerFont).Height + Margin;
            Font bodyFont = info.BodyFont ?? SystemFonts.DefaultFont;
            TextRenderer.DrawText(graphics, info.BodyText ?? string.Empty, bodyFont, new Point(bounds.X + Margin, y), SystemColors.InfoText);
            y += TextRenderer.MeasureText(info.BodyText ?? string.Empty, bodyFont).Height + Margin;
            if (info.ShowFooter && info.FooterImage != null) graphics.DrawImage(info.FooterImage, bounds.X + Margin, y);
        }
    }
}
