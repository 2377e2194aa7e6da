/*
 * Records a code and a message, stamped with the local time at construction, for reporting the
 * outcome of an update.
 */
using System;

namespace BrinoNo.Revit.DynamicLegend.Serialization
{
    public class LastUpdateData
    {
        public string Code;
        public DateTime Time;
        public string Message;

        /// <summary>
        /// Time keeps its default, DateTime.MinValue, so ToString shows that date.
        /// </summary>
        public LastUpdateData()
        {
        }

        public LastUpdateData(string Code, string Message)
        {
            Time = DateTime.Now;
            this.Code = Code;
            this.Message = Message;

        }

        public override string ToString()
        {
            string text = "";
            try
            {
                // The result has the form "<time> - <message>", and a null Message just leaves the
                // text after the dash empty.
                text = Time.ToString() + " - " + Message;
            }
            catch (Exception)
            {
            }
            return text;
        }
    }
}
