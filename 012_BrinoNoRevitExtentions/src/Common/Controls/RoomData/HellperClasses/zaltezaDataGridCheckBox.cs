namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// One saved setting: a column or check box name, the localization code of its caption and
    /// whether it is checked.
    /// </summary>
    public class zaltezaDataGridCheckBox
    {
        public string Name;
        public string mlCode;
        public bool Checked;

        public zaltezaDataGridCheckBox()
        {
        }

        public zaltezaDataGridCheckBox(string Name, string mlCode, bool Checked)
        {
            this.Name = Name;
            this.mlCode = mlCode;
            this.Checked = Checked;
        }
    }
}
