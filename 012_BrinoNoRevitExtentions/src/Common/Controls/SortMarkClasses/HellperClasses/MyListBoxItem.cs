/*
 * Pairs an arbitrary key object with a display string for list-box use. ToString supplies the
 * shown text, while Equals compares entries by key alone, so two items with equal keys but
 * different labels count as equal. ToListBoxItem wraps a ParameterInfo this way.
 */
using BrinoNo.ElementExtentions;
using System;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    [Serializable()]
    public class MyListBoxItem
    {
        public object Key
        {
            get
            {
                return m_key;
            }
            set
            {
                m_key = value;
            }
        }

        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // A null assignment is ignored, so the previous text, possibly the constructor
                // placeholder, stays.
                if (value != null)
                    m_value = value;
            }
        }

        private object m_key = null;
        private string m_value = null;

        public MyListBoxItem()
        {
            this.m_key = "Key object";
            this.m_value = "Display value string";
        }

        /// <summary>
        /// Chaining to this() sets the placeholders first, so a null value leaves the placeholder
        /// label, whereas a null key replaces the placeholder key.
        /// </summary>
        public MyListBoxItem(object key, string value)
            : this()
        {
            this.Key = key;
            this.Value = value;
        }

        public override string ToString()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return this is null;
            if (Microsoft.VisualBasic.Information.IsDBNull(obj))
                return Microsoft.VisualBasic.Information.IsDBNull(this);
            if (obj is MyListBoxItem)
            {
                var other = (MyListBoxItem)obj;
                // Keys must share a runtime type, e.g. int 1 against long 1 falls through to
                // false; one null key with one non-null key also gives false.
                if (other.Key is object & Key is object)
                {
                    if (other.Key.GetType() == Key.GetType())
                        return other.Key.Equals(Key);
                }
                else
                {
                    return other.Key is null & Key is null;
                }
            }

            return false;
        }

        public static MyListBoxItem ToListBoxItem(ParameterInfo pI)
        {
            // The parameter itself becomes the key and its Name, read through ParameterInfoBase,
            // becomes the label.
            return new MyListBoxItem(pI, ((ParameterInfoBase)pI).Name);
        }
    }
}
