using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Element = Autodesk.Revit.DB.Element;
using System.Runtime.CompilerServices;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using System.ComponentModel;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Elsehemy;

namespace BrinoNo.Revit.Extentions.VB
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    internal partial class UserControlRuleParameters : System.Windows.Forms.UserControl
    {
        //UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var superToolTipInfoWrapper = new Elsehemy.SuperToolTipInfoWrapper();
            dgData = new System.Windows.Forms.DataGridView();
            sToolTip = new Elsehemy.SuperToolTip(components);
            ((System.ComponentModel.ISupportInitialize)dgData).BeginInit();
            SuspendLayout();
            // 
            // dgData
            // 
            dgData.AllowUserToAddRows = false;
            dgData.AllowUserToDeleteRows = false;
            dgData.AllowUserToResizeRows = false;
            dgData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgData.Location = new System.Drawing.Point(0, 0);
            dgData.Name = "dgData";
            dgData.RowHeadersVisible = false;
            dgData.Size = new System.Drawing.Size(285, 300);
            dgData.TabIndex = 0;
            // 
            // UserControlRuleParameters
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(dgData);
            Location = new System.Drawing.Point(75, 75);
            Name = "UserControlRuleParameters";
            Size = new System.Drawing.Size(285, 300);
            superToolTipInfoWrapper.SuperToolTipInfo = null;
            sToolTip.SetDG(dgData);
            ((System.ComponentModel.ISupportInitialize)dgData).EndInit();
            ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView _dgData;

        internal virtual System.Windows.Forms.DataGridView dgData
        {
            get
            {
                return _dgData;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DataGridViewCellEventHandler CellValueChangedEventHandler = new DataGridViewCellEventHandler(dgData_CellValueChanged);
                DataGridViewDataErrorEventHandler DataErrorEventHandler = new DataGridViewDataErrorEventHandler(dgData_DataError);
                MouseEventHandler MouseMoveEventHandler = new MouseEventHandler(dgData_MouseMove);

                if (_dgData != null)
                {
                    _dgData.CellValueChanged -= CellValueChangedEventHandler;
                    _dgData.DataError -= DataErrorEventHandler;
                    _dgData.MouseMove -= MouseMoveEventHandler;
                }

                _dgData = value;
                if (_dgData != null)
                {
                    _dgData.CellValueChanged += CellValueChangedEventHandler;
                    _dgData.DataError += DataErrorEventHandler;
                    _dgData.MouseMove += MouseMoveEventHandler;
                }
            }
        }

        internal virtual Elsehemy.SuperToolTip sToolTip
        {
            get
            {
                return _sToolTip;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _sToolTip = value;
            }
        }

        private Elsehemy.SuperToolTip _sToolTip;
    }
}
