/*
 * Class-level attributes that tag a form class with its form type, year, data operations class and
 * print template; a host reads them back by reflection, as the example does with
 * GetCustomAttribute to choose print classes and create the operations object.
 */
using System;

namespace FireFormInterfaces
{
    // The attributes by which a host finds the classes of a form type and year.

    [AttributeUsage(AttributeTargets.Class)]
    public class FormTypeAttribute : Attribute
    {
        public FormTypeAttribute(string formType)
        {
            FormType = formType;
        }

        public string FormType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class FormYearAttribute : Attribute
    {
        public FormYearAttribute(short formYear)
        {
            FormYear = formYear;
        }

        public short FormYear { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DataObjectAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DataOperationClassAttribute : Attribute
    {
        public DataOperationClassAttribute(Type dataOperationClass)
        {
            DataOperationClass = dataOperationClass;
        }

        public Type DataOperationClass { get; }
    }

    /// <summary>
    /// DataObjectAttribute and this one carry no value; only their presence on a class can be
    /// tested.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DataOperationsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PrintAttribute : Attribute
    {
        public PrintAttribute(string template)
        {
            Template = template;
        }

        public string Template { get; }
    }
}
