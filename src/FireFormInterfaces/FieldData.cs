/*
 * Typed values for named PDF fields, each subclass holding a nullable value of one kind; Generate
 * turns them into field text by type.
 */
using System;

namespace FireFormPDF
{
    /// <summary>
    /// One value for the PDF field of this name.
    /// </summary>
    public abstract class FieldData
    {
        public string Name { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow, but the shown subclasses hold only strings and nullable
        /// values, so a clone shares nothing that can change.
        /// </summary>
        public FieldData Clone()
        {
            return (FieldData)MemberwiseClone();
        }
    }

    public class FieldDataString : FieldData
    {
        public string Value { get; set; }
    }

    public class FieldDataDecimal : FieldData
    {
        public decimal? Value { get; set; }
    }

    public class FieldDataDate : FieldData
    {
        public DateTime? Value { get; set; }
    }

    public class FieldDataBool : FieldData
    {
        public bool? Value { get; set; }
    }

    public class FieldDataInt : FieldData
    {
        public int? Value { get; set; }
    }
}
