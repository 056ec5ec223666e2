using System.Collections.Generic;
using System.Drawing;

namespace FireFormPDF
{
    public class PrintParameters
    {
        /// <summary>
        /// VendorReciepient repeats one recipient in every slot of a page; Filer packs different
        /// recipients slot by slot.
        /// </summary>
        public enum FormKindEnum { Filer, VendorReciepient }

        /// <summary>
        /// Physical leaves out the template's own content, for pre-printed paper.
        /// </summary>
        public enum PrintTypeEnum { PDF, Physical }

        public FormKindEnum FormKind { get; set; }
        public PrintTypeEnum PrintType { get; set; }
        public bool IsDraft { get; set; }
        /// <summary>
        /// Fields added to the pages besides the forms' own.
        /// </summary>
        public List<FieldData> DefaultData { get; set; } = new List<FieldData>();
        /// <summary>
        /// Where the printed page is moved and how much it is grown, in printer units (1/100 inch).
        /// </summary>
        public PointF PrePrintedOffset { get; set; }
        public SizeF PrePrintedSizeOffset { get; set; }
    }
}
