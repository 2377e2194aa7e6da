namespace BrinoNo.Revit.Extentions.VB
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    partial class ElementFilterControl : global::System.Windows.Forms.UserControl
    {
        
        // UserControl overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private global::System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var listViewItem1 = new global::System.Windows.Forms.ListViewItem("Document");
            var listViewItem2 = new global::System.Windows.Forms.ListViewItem("Level");
            var listViewItem3 = new global::System.Windows.Forms.ListViewItem("Department");
            var listViewItem4 = new global::System.Windows.Forms.ListViewItem("RoomName");
            var listViewItem5 = new global::System.Windows.Forms.ListViewItem("RoomNumber");
            var listViewItem6 = new global::System.Windows.Forms.ListViewItem("Category");
            var listViewItem7 = new global::System.Windows.Forms.ListViewItem("Family");
            var listViewItem8 = new global::System.Windows.Forms.ListViewItem("Type");
            var listViewItem9 = new global::System.Windows.Forms.ListViewItem("Phase");
            var listViewItem10 = new global::System.Windows.Forms.ListViewItem("Mark");
            var listViewItem11 = new global::System.Windows.Forms.ListViewItem("Id");
            var listViewItem12 = new global::System.Windows.Forms.ListViewItem("Functionality");
            var listViewItem13 = new global::System.Windows.Forms.ListViewItem("HostFamily");
            var listViewItem14 = new global::System.Windows.Forms.ListViewItem("HostType");
            var listViewItem15 = new global::System.Windows.Forms.ListViewItem("HostMark");
            var listViewItem16 = new global::System.Windows.Forms.ListViewItem("HostID");
            var listViewItem17 = new global::System.Windows.Forms.ListViewItem("SpaceName");
            var listViewItem18 = new global::System.Windows.Forms.ListViewItem("SpaceNumber");
            var listViewItem19 = new global::System.Windows.Forms.ListViewItem("ZoneName");
            var listViewItem20 = new global::System.Windows.Forms.ListViewItem("SystemType");
            var listViewItem21 = new global::System.Windows.Forms.ListViewItem("SystemName");
            bottomnPanel = new global::System.Windows.Forms.Panel();
            tableLayoutPanel4 = new global::System.Windows.Forms.TableLayoutPanel();
            buttonCancel = new global::System.Windows.Forms.Button();
            buttonOK = new global::System.Windows.Forms.Button();
            btCancel = new global::System.Windows.Forms.Button();
            saveFilterButton = new global::System.Windows.Forms.Button();
            btMoveDown = new global::System.Windows.Forms.Button();
            btMoveUp = new global::System.Windows.Forms.Button();
            filterLevelList = new global::System.Windows.Forms.ListView();
            bottomnPanel.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            SuspendLayout();
            // 
            // bottomnPanel
            // 
            bottomnPanel.Controls.Add(tableLayoutPanel4);
            bottomnPanel.Controls.Add(btCancel);
            bottomnPanel.Controls.Add(saveFilterButton);
            bottomnPanel.Controls.Add(btMoveDown);
            bottomnPanel.Controls.Add(btMoveUp);
            bottomnPanel.Dock = global::System.Windows.Forms.DockStyle.Bottom;
            bottomnPanel.Location = new global::System.Drawing.Point(0, 235);
            bottomnPanel.Name = "bottomnPanel";
            bottomnPanel.Size = new global::System.Drawing.Size(174, 64);
            bottomnPanel.TabIndex = 2;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.AutoSize = true;
            tableLayoutPanel4.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel4.ColumnCount = 3;
            tableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            tableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            tableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            tableLayoutPanel4.Controls.Add(buttonCancel, 2, 0);
            tableLayoutPanel4.Controls.Add(buttonOK, 1, 0);
            tableLayoutPanel4.Location = new global::System.Drawing.Point(0, 31);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100f));
            tableLayoutPanel4.Size = new global::System.Drawing.Size(172, 29);
            tableLayoutPanel4.TabIndex = 7;
            // 
            // buttonCancel
            // 
            buttonCancel.AutoSize = true;
            buttonCancel.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonCancel.Location = new global::System.Drawing.Point(89, 3);
            buttonCancel.MinimumSize = new global::System.Drawing.Size(80, 0);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new global::System.Drawing.Size(80, 23);
            buttonCancel.TabIndex = 0;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            buttonOK.AutoSize = true;
            buttonOK.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonOK.Location = new global::System.Drawing.Point(3, 3);
            buttonOK.MinimumSize = new global::System.Drawing.Size(80, 0);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new global::System.Drawing.Size(80, 23);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            btCancel.Location = new global::System.Drawing.Point(22, 33);
            btCancel.Name = "btCancel";
            btCancel.Size = new global::System.Drawing.Size(28, 23);
            btCancel.TabIndex = 3;
            btCancel.Text = "&Cancel";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Visible = false;
            // 
            // saveFilterButton
            // 
            saveFilterButton.Location = new global::System.Drawing.Point(9, 33);
            saveFilterButton.Name = "saveFilterButton";
            saveFilterButton.Size = new global::System.Drawing.Size(21, 23);
            saveFilterButton.TabIndex = 2;
            saveFilterButton.Text = "&OK";
            saveFilterButton.UseVisualStyleBackColor = true;
            saveFilterButton.Visible = false;
            // 
            // btMoveDown
            // 
            btMoveDown.Enabled = false;
            btMoveDown.Location = new global::System.Drawing.Point(89, 4);
            btMoveDown.Name = "btMoveDown";
            btMoveDown.Size = new global::System.Drawing.Size(80, 23);
            btMoveDown.TabIndex = 1;
            btMoveDown.Text = "Move &Down";
            btMoveDown.UseVisualStyleBackColor = true;
            // 
            // btMoveUp
            // 
            btMoveUp.Enabled = false;
            btMoveUp.Location = new global::System.Drawing.Point(3, 4);
            btMoveUp.Name = "btMoveUp";
            btMoveUp.Size = new global::System.Drawing.Size(80, 23);
            btMoveUp.TabIndex = 0;
            btMoveUp.Text = "Move &Up";
            btMoveUp.UseVisualStyleBackColor = true;
            // 
            // filterLevelList
            // 
            filterLevelList.CheckBoxes = true;
            filterLevelList.Dock = global::System.Windows.Forms.DockStyle.Fill;
            filterLevelList.FullRowSelect = true;
            filterLevelList.HideSelection = false;
            listViewItem1.StateImageIndex = 0;
            listViewItem2.Checked = true;
            listViewItem2.StateImageIndex = 1;
            listViewItem3.StateImageIndex = 0;
            listViewItem4.StateImageIndex = 0;
            listViewItem5.StateImageIndex = 0;
            listViewItem6.Checked = true;
            listViewItem6.StateImageIndex = 1;
            listViewItem7.StateImageIndex = 0;
            listViewItem8.StateImageIndex = 0;
            listViewItem9.StateImageIndex = 0;
            listViewItem10.StateImageIndex = 0;
            listViewItem11.StateImageIndex = 0;
            listViewItem12.StateImageIndex = 0;
            listViewItem13.StateImageIndex = 0;
            listViewItem14.StateImageIndex = 0;
            listViewItem15.StateImageIndex = 0;
            listViewItem16.StateImageIndex = 0;
            listViewItem17.StateImageIndex = 0;
            listViewItem18.StateImageIndex = 0;
            listViewItem19.StateImageIndex = 0;
            listViewItem20.StateImageIndex = 0;
            listViewItem21.StateImageIndex = 0;
            filterLevelList.Items.AddRange(new global::System.Windows.Forms.ListViewItem[] { listViewItem1, listViewItem2, listViewItem3, listViewItem4, listViewItem5, listViewItem6, listViewItem7, listViewItem8, listViewItem9, listViewItem10, listViewItem11, listViewItem12, listViewItem13, listViewItem14, listViewItem15, listViewItem16, listViewItem17, listViewItem18, listViewItem19, listViewItem20, listViewItem21 });
            filterLevelList.Location = new global::System.Drawing.Point(0, 0);
            filterLevelList.Name = "filterLevelList";
            filterLevelList.Size = new global::System.Drawing.Size(174, 235);
            filterLevelList.TabIndex = 3;
            filterLevelList.UseCompatibleStateImageBehavior = false;
            filterLevelList.View = global::System.Windows.Forms.View.List;
            // 
            // ElementFilterControl
            // 
            base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Controls.Add(filterLevelList);
            Controls.Add(bottomnPanel);
            Name = "ElementFilterControl";
            Size = new global::System.Drawing.Size(174, 299);
            bottomnPanel.ResumeLayout(false);
            bottomnPanel.PerformLayout();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            ResumeLayout(false);
        }

        internal virtual global::System.Windows.Forms.Panel bottomnPanel
        {
            get
            {
                return _bottomnPanel;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _bottomnPanel = value;
            }
        }

        private global::System.Windows.Forms.Panel _bottomnPanel;
        internal virtual global::System.Windows.Forms.ListView filterLevelList
        {
            get
            {
                return _filterLevelList;
            }

            // The setter detaches handlers from the old list before attaching them to the new one,
            // so reassigning the control never leaves a second subscription firing.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Delegates built from the same instance method compare equal, so the removals
                // further down detach the handlers added by an earlier assignment.
                var SelectedIndexChangedEventHandler = new global::System.EventHandler(filterLevelList_SelectedIndexChanged);
                var ItemCheckedEventHandler = new global::System.Windows.Forms.ItemCheckedEventHandler(filterLevelList_ItemChecked);
                var ItemCheckEventHandler = new global::System.Windows.Forms.ItemCheckEventHandler(filterLevelList_ItemCheck);
                // Null on the first assignment from InitializeComponent, when there is nothing to
                // detach yet.
                if (_filterLevelList != null)
                {
                    _filterLevelList.SelectedIndexChanged -= SelectedIndexChangedEventHandler;
                    _filterLevelList.ItemChecked -= ItemCheckedEventHandler;
                    _filterLevelList.ItemCheck -= ItemCheckEventHandler;
                }

                // Handlers are attached only once a non-null list is stored; assigning null leaves
                // the control with no list events wired.
                _filterLevelList = value;
                if (_filterLevelList != null)
                {
                    _filterLevelList.SelectedIndexChanged += SelectedIndexChangedEventHandler;
                    _filterLevelList.ItemChecked += ItemCheckedEventHandler;
                    _filterLevelList.ItemCheck += ItemCheckEventHandler;
                }
            }
        }

        private global::System.Windows.Forms.ListView _filterLevelList;
        internal virtual global::System.Windows.Forms.Button btCancel
        {
            get
            {
                return _btCancel;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // The hidden btCancel raises the same CancelClicked event as buttonCancel, through
                // cancelButton_Click.
                var ClickEventHandler = new global::System.EventHandler(cancelButton_Click);
                if (_btCancel != null)
                {
                    _btCancel.Click -= ClickEventHandler;
                }

                _btCancel = value;
                if (_btCancel != null)
                {
                    _btCancel.Click += ClickEventHandler;
                }
            }
        }

        private global::System.Windows.Forms.Button _btCancel;
        internal virtual global::System.Windows.Forms.Button saveFilterButton
        {
            get
            {
                return _saveFilterButton;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // The hidden saveFilterButton is wired to saveFilterButton_Click, which raises
                // OkClicked like buttonOK does.
                var ClickEventHandler = new global::System.EventHandler(saveFilterButton_Click);
                if (_saveFilterButton != null)
                {
                    _saveFilterButton.Click -= ClickEventHandler;
                }

                _saveFilterButton = value;
                if (_saveFilterButton != null)
                {
                    _saveFilterButton.Click += ClickEventHandler;
                }
            }
        }

        private global::System.Windows.Forms.Button _saveFilterButton;
        internal virtual global::System.Windows.Forms.Button btMoveDown
        {
            get
            {
                return _btMoveDown;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Move buttons start disabled in InitializeComponent and are enabled only by the
                // selection handler.
                var ClickEventHandler = new global::System.EventHandler(moveDownButton_Click);
                if (_btMoveDown != null)
                {
                    _btMoveDown.Click -= ClickEventHandler;
                }

                _btMoveDown = value;
                if (_btMoveDown != null)
                {
                    _btMoveDown.Click += ClickEventHandler;
                }
            }
        }

        private global::System.Windows.Forms.Button _btMoveDown;
        internal virtual global::System.Windows.Forms.Button btMoveUp
        {
            get
            {
                return _btMoveUp;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                var ClickEventHandler = new global::System.EventHandler(moveUpButton_Click);
                if (_btMoveUp != null)
                {
                    _btMoveUp.Click -= ClickEventHandler;
                }

                _btMoveUp = value;
                if (_btMoveUp != null)
                {
                    _btMoveUp.Click += ClickEventHandler;
                }
            }
        }

        private global::System.Windows.Forms.Button _btMoveUp;
        private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel4
        {
            get
            {
                return _tableLayoutPanel4;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _tableLayoutPanel4 = value;
            }
        }

        private global::System.Windows.Forms.TableLayoutPanel _tableLayoutPanel4;
        /// <summary>
        /// Public, unlike the other buttons, so a host dialog can reach the OK and Cancel buttons
        /// directly.
        /// </summary>
        public virtual global::System.Windows.Forms.Button buttonCancel
        {
            get
            {
                return _buttonCancel;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Same detach-then-attach pattern as the list setter, so replacing the button
                // moves the Click handler rather than duplicating it.
                var ClickEventHandler = new global::System.EventHandler(buttonCancel_Click);
                if (_buttonCancel != null)
                {
                    _buttonCancel.Click -= ClickEventHandler;
                }

                _buttonCancel = value;
                if (_buttonCancel != null)
                {
                    _buttonCancel.Click += ClickEventHandler;
                }
            }
        }

        private global::System.Windows.Forms.Button _buttonCancel;
        public virtual global::System.Windows.Forms.Button buttonOK
        {
            get
            {
                return _buttonOK;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                var ClickEventHandler = new global::System.EventHandler(buttonOK_Click);
                if (_buttonOK != null)
                {
                    _buttonOK.Click -= ClickEventHandler;
                }

                _buttonOK = value;
                if (_buttonOK != null)
                {
                    _buttonOK.Click += ClickEventHandler;
                }
            }
        }

        private global::System.Windows.Forms.Button _buttonOK;
    }
}
