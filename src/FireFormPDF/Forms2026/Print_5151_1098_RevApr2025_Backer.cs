/*
 * Fills 2026 1098 PDF templates with record data. Four printer classes share the same code and
 * differ only in the embedded template they load and in how many form slots a page holds: two for
 * the 5151 layouts and one for the two FrVwng layouts. Each entry point keeps the 1098 forms from
 * its input, turns each into a list of named field values, and groups those lists into pages with
 * FillFormsData. It then hands each page, in order, to a Generate built over the template stream.
 * PrintToPDF returns the result as an in-memory stream, while Print saves page files and passes
 * them to Render with the pre-printed offsets from the parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Imaging;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Printing;
using FireFormInterfaces;
using FireFormInterfaces.Forms2026;
using FireFormData.Forms2026;

/* 5151-1098-RevApr2025-Backer.pdf */

namespace FireFormPDF.Forms2026
{
		/// <summary>
		/// Printer for the 5151 backer template. Its two slots per page make FillFormsData give
		/// each '#' field a suffix of 1 or 2, so the template's slot fields must carry those
		/// suffixes.
		/// </summary>
		[FormType("1098")]
		[FormYear(2026)]
		[Print("5151-1098-RevApr2025-Backer.pdf")]
		public class Print_5151_1098_RevApr2025_Backer : IPrint, IPhysicalPrint
		{
				/// <summary>
				/// Manifest resource name looked up in the executing assembly to find the blank
				/// template. It must match the embedded resource name exactly, or
				/// GetManifestResourceStream returns null.
				/// </summary>
				public const string RESOURCE_NAME    = "aab13579-77c6-489e-aeb2-6bedcd85adf0";
				/// <summary>
				/// The back of the two-slot 5151 sheet, so two forms per page like its front
				/// (Print_5151_1098_RevApr2025_OUPUT): one back page for every two records.
				/// </summary>
				public const int FORMS_PER_PAGE      = 2;

				/// <summary>
				/// Keeps, in input order, only the objects whose runtime type implements IForm1098
				/// and drops the rest without error, so a mixed list is accepted. An empty result
				/// is what makes both callers throw.
				/// </summary>
				public List<IForm1098> ExtractOperableItems(List<object> objects)
				{
					var t = typeof (IForm1098);
					return objects.Where(q => t.IsAssignableFrom (q.GetType())).Select(q => (IForm1098) q).ToList();
				}
				/// <summary>
				/// Builds the whole filled PDF and returns it as a MemoryStream. Throws when no
				/// 1098 form is among the inputs.
				/// </summary>
				public Stream         PrintToPDF(List<object> forms, PrintParameters parameters)
				{
					List<IForm1098> operableForms = ExtractOperableItems (forms);
					// Checked before any work, so neither the template nor a temporary file is
					// touched when nothing matches.
					if (operableForms.Count == 0)
					{
					  throw new Exception ("No printable forms found");
					}

					List<List<FieldData>> fieldData = new List<List<FieldData>>();
					foreach (IForm1098 o in operableForms)
					{
					  // ToFieldData is called on the Form1098 view of each item. Each item yields
					  // one record, so fieldData keeps the same order and count as operableForms.
					  Form1098 real = o as Form1098;
					  fieldData.Add (real.ToFieldData());
					}

					// The VendorReciepient kind switches FillFormsData to one page per record,
					// with every slot holding that record. Any other kind packs successive records
					// into the slots. DefaultData supplies extra fields that are added to the
					// pages as well.
					var pages = FillFormsData(fieldData, 
                                                FORMS_PER_PAGE, 
                                                parameters.FormKind == PrintParameters.FormKindEnum.VendorReciepient,
                                                parameters.DefaultData);

					Assembly thisAssembly = Assembly.GetExecutingAssembly();
					Stream inputPdfStream = thisAssembly.GetManifestResourceStream(RESOURCE_NAME);
					// The generator is built over the template stream with the draft flag and a
					// flag for physical output. Pages are then applied in exactly the order
					// FillFormsData produced them.
					Generate generator = new Generate(inputPdfStream, parameters.IsDraft, parameters.PrintType == PrintParameters.PrintTypeEnum.Physical);

                    foreach (List<FieldData> formData in pages)
                        {
                            generator.ApplyDataToPage(formData);
                        }

					// Generate writes to a file path, so the PDF passes through a temporary file.
					// Its bytes are copied into memory and the file is deleted before returning,
					// leaving the caller a stream that does not depend on the file.
					string tempFile = Path.GetTempFileName();
					generator.Save (tempFile);
                    var ms = new MemoryStream(File.ReadAllBytes(tempFile));
                    // The stream is returned at position zero, so the caller can read from the
                    // start without seeking.
                    ms.Position = 0;
					File.Delete (tempFile);
					return ms;
				}
				/// <summary>
				/// Does the same preparation as PrintToPDF, but instead of returning the PDF it
				/// saves the filled pages as files and hands them to Render.PrintPdf.
				/// </summary>
				public void           Print(List<object> forms, PrintParameters parameters)
				{
					List<IForm1098> operableForms = ExtractOperableItems (forms);
					if (operableForms.Count == 0)
					{
					  throw new Exception ("No printable forms found");
					}

					List<List<FieldData>> fieldData = new List<List<FieldData>>();
					foreach (IForm1098 o in operableForms)
					{
					  Form1098 real = o as Form1098;
					  fieldData.Add (real.ToFieldData());
					}

					var pages = FillFormsData(fieldData, 
                                                FORMS_PER_PAGE, 
                                                parameters.FormKind == PrintParameters.FormKindEnum.VendorReciepient,
                                                parameters.DefaultData);

					Assembly thisAssembly = Assembly.GetExecutingAssembly();
					Stream inputPdfStream = thisAssembly.GetManifestResourceStream(RESOURCE_NAME);
					Generate generator = new Generate(inputPdfStream, parameters.IsDraft, parameters.PrintType == PrintParameters.PrintTypeEnum.Physical);


				    foreach (List<FieldData> formData in pages)
                    {
                        generator.ApplyDataToPage(formData);
                    }

					// SaveToFiles returns a list of file paths. Render takes these together with
					// the pre-printed position and size offsets from the parameters.
					List<string> files = generator.SaveToFiles ();
					Render render = new Render(files, parameters.PrePrintedOffset, parameters.PrePrintedSizeOffset);
					render.PrintPdf();
				}
	
				/// <summary>
				/// Turns per-record field lists into per-page field lists, each page being one flat
				/// list. Record fields are cloned before any renaming, so the callers' records stay
				/// unchanged. defaultData entries are added as the same instances, not copies, and
				/// can appear on many pages.
				/// </summary>
				private List<List<FieldData>> FillFormsData(List<List<FieldData>> data, int numberOfFormsPerPage, bool sameRecipientPerPage, List<FieldData> defaultData)
				{
				  // will pass through Names fields, and rename fields with # by 1, 2, 3...
                    var result = new List<List<FieldData>>();

                    // Same-recipient mode gives each record a page of its own and fills that page
                    // once per slot. With two slots and three records this makes three pages, each
                    // showing one record twice.
                    if (sameRecipientPerPage)
                        {
                            foreach (List<FieldData> record in data)
                            {
                            var pageData = new List<FieldData>();
                                for (int formNo = 1; formNo <= numberOfFormsPerPage; ++formNo)
                                {
                                    foreach (FieldData recordFieldData in record)
                                    {
                                      FieldData copy = recordFieldData.Clone();
                                      // Only names containing '#' are slot-specific, and the slot
                                      // number is appended after the whole name. A name such as
                                      // Box# becomes Box#1 in slot 1 and Box#2 in slot 2. Names
                                      // without '#' are copied unchanged into every slot.
                                      if (copy.Name.Contains("#"))
                                      {
                                        copy.Name = copy.Name + formNo.ToString();
                                      }
                                      pageData.Add(copy);
                                    }
                                    // In this mode the whole defaultData list is appended once per
                                    // slot, unfiltered, so with two slots every default field
                                    // appears twice on the page.
                                    if (defaultData.Count > 0)
                                    {
                                        pageData.AddRange(defaultData);
                                    }
                                }
                                result.Add(pageData);
                            }
                        }
                    else // different recipient per page
                        {
                        // Packed mode: formNo is the slot the next record goes into, starting at
                        // 1. Records fill slots in order, and a page is closed once its last slot
                        // is used.
                        int formNo = 1;
                        var pageData = new List<FieldData>();
                        foreach (List<FieldData> record in data)
                            {
                                foreach (FieldData recordFieldData in record)
                                {
                                  FieldData copy = recordFieldData.Clone();
                                  if (copy.Name.Contains("#"))
                                  {
                                    copy.Name = copy.Name + formNo.ToString();
                                  }
                                  pageData.Add(copy);
                                }
                              if (defaultData.Count > 0)
                              {
                                // Only default fields whose name ends with the current slot number
                                // go in with this record, so each slot picks up its own defaults.
                                // EndsWith compares text, so for slot 1 a name ending in "11" also
                                // matches.
                                var defaultForm = defaultData.Where(q => q.Name.EndsWith(formNo.ToString())).ToList();
                                pageData.AddRange(defaultForm);
                              }
                              
                              // Trace with two slots and three records: record 1 takes slot 1,
                              // record 2 takes slot 2 and closes page 1, and record 3 takes slot 1
                              // of a new page that is still open when the loop ends.
                              if (formNo >= numberOfFormsPerPage)
                              {
                                result.Add(pageData);
                                // formNo is reset to 0 rather than 1 because the increment below
                                // runs on every pass, which brings the next record back to slot 1.
                                formNo = 0;
                                pageData = new List<FieldData>();
                              }
                              ++formNo;
                            }
                        // The Count check also stops an empty page being added when the record
                        // count is an exact multiple of the slot count, since the last closing
                        // step already left pageData empty.
                        if (pageData.Count > 0) // Apparently the last one was not added
                            result.Add(pageData);
                        }
                    return result;
				}


		}



		/// <summary>
		/// Printer for the 5151 OUPUT template. It has the same slot count and paging as the backer
		/// class, so for the same records and parameters both produce the same number of pages in
		/// the same order.
		/// </summary>
		[FormType("1098")]
		[FormYear(2026)]
		[Print("5151-1098-RevApr2025-OUPUT.pdf")]
		public class Print_5151_1098_RevApr2025_OUPUT : IPrint, IPhysicalPrint
		{
				/// <summary>
				/// Name of the embedded OUPUT template. Like the backer's name it must match the
				/// manifest resource exactly.
				/// </summary>
				public const string RESOURCE_NAME    = "39e5d03d-07bd-4641-8853-ebe8886fd1a1";
				/// <summary>
				/// Two slots per page, so in packed mode an odd record count leaves slot 2 of the
				/// last page without record fields.
				/// </summary>
				public const int FORMS_PER_PAGE      = 2;

				public List<IForm1098> ExtractOperableItems(List<object> objects)
				{
					var t = typeof (IForm1098);
					return objects.Where(q => t.IsAssignableFrom (q.GetType())).Select(q => (IForm1098) q).ToList();
				}
				public Stream         PrintToPDF(List<object> forms, PrintParameters parameters)
				{
					List<IForm1098> operableForms = ExtractOperableItems (forms);
					if (operableForms.Count == 0)
					{
					  throw new Exception ("No printable forms found");
					}

					List<List<FieldData>> fieldData = new List<List<FieldData>>();
					foreach (IForm1098 o in operableForms)
					{
					  // Each form becomes one record list here. The grouping into pages happens
					  // afterwards, so the record order decides which slot and page each form
					  // lands on.
					  Form1098 real = o as Form1098;
					  fieldData.Add (real.ToFieldData());
					}

					var pages = FillFormsData(fieldData, 
                                                FORMS_PER_PAGE, 
                                                parameters.FormKind == PrintParameters.FormKindEnum.VendorReciepient,
                                                parameters.DefaultData);

					Assembly thisAssembly = Assembly.GetExecutingAssembly();
					Stream inputPdfStream = thisAssembly.GetManifestResourceStream(RESOURCE_NAME);
					// Apart from the resource name, this setup matches the backer class line for
					// line, so a change to one usually needs the same change in the other three
					// classes.
					Generate generator = new Generate(inputPdfStream, parameters.IsDraft, parameters.PrintType == PrintParameters.PrintTypeEnum.Physical);

                    foreach (List<FieldData> formData in pages)
                        {
                            generator.ApplyDataToPage(formData);
                        }

					// The temporary file exists only for the span of this method. The caller
					// receives the bytes, never the path.
					string tempFile = Path.GetTempFileName();
					generator.Save (tempFile);
                    var ms = new MemoryStream(File.ReadAllBytes(tempFile));
                    ms.Position = 0;
					File.Delete (tempFile);
					return ms;
				}
				public void           Print(List<object> forms, PrintParameters parameters)
				{
					List<IForm1098> operableForms = ExtractOperableItems (forms);
					if (operableForms.Count == 0)
					{
					  throw new Exception ("No printable forms found");
					}

					List<List<FieldData>> fieldData = new List<List<FieldData>>();
					foreach (IForm1098 o in operableForms)
					{
					  Form1098 real = o as Form1098;
					  fieldData.Add (real.ToFieldData());
					}

					var pages = FillFormsData(fieldData, 
                                                FORMS_PER_PAGE, 
                                                parameters.FormKind == PrintParameters.FormKindEnum.VendorReciepient,
                                                parameters.DefaultData);

					Assembly thisAssembly = Assembly.GetExecutingAssembly();
					Stream inputPdfStream = thisAssembly.GetManifestResourceStream(RESOURCE_NAME);
					Generate generator = new Generate(inputPdfStream, parameters.IsDraft, parameters.PrintType == PrintParameters.PrintTypeEnum.Physical);


				    foreach (List<FieldData> formData in pages)
                    {
                        generator.ApplyDataToPage(formData);
                    }

					// Unlike PrintToPDF, nothing is returned. The outcome depends entirely on
					// Render.PrintPdf.
					List<string> files = generator.SaveToFiles ();
					Render render = new Render(files, parameters.PrePrintedOffset, parameters.PrePrintedSizeOffset);
					render.PrintPdf();
				}
	
				private List<List<FieldData>> FillFormsData(List<List<FieldData>> data, int numberOfFormsPerPage, bool sameRecipientPerPage, List<FieldData> defaultData)
				{
				  // will pass through Names fields, and rename fields with # by 1, 2, 3...
                    var result = new List<List<FieldData>>();

                    if (sameRecipientPerPage)
                        {
                            foreach (List<FieldData> record in data)
                            {
                            // A fresh list per record is what makes each record its own page in
                            // this mode, whatever the slot count.
                            var pageData = new List<FieldData>();
                                for (int formNo = 1; formNo <= numberOfFormsPerPage; ++formNo)
                                {
                                    foreach (FieldData recordFieldData in record)
                                    {
                                      FieldData copy = recordFieldData.Clone();
                                      if (copy.Name.Contains("#"))
                                      {
                                        copy.Name = copy.Name + formNo.ToString();
                                      }
                                      pageData.Add(copy);
                                    }
                                    if (defaultData.Count > 0)
                                    {
                                        pageData.AddRange(defaultData);
                                    }
                                }
                                result.Add(pageData);
                            }
                        }
                    else // different recipient per page
                        {
                        // Slot numbering starts over on every call, so separate calls never
                        // continue a partly filled page.
                        int formNo = 1;
                        var pageData = new List<FieldData>();
                        foreach (List<FieldData> record in data)
                            {
                                foreach (FieldData recordFieldData in record)
                                {
                                  FieldData copy = recordFieldData.Clone();
                                  if (copy.Name.Contains("#"))
                                  {
                                    copy.Name = copy.Name + formNo.ToString();
                                  }
                                  pageData.Add(copy);
                                }
                              if (defaultData.Count > 0)
                              {
                                // The filter is rebuilt with the current slot number for each
                                // record, so slot 2 of a page gets the defaults ending in "2".
                                var defaultForm = defaultData.Where(q => q.Name.EndsWith(formNo.ToString())).ToList();
                                pageData.AddRange(defaultForm);
                              }
                              
                              if (formNo >= numberOfFormsPerPage)
                              {
                                result.Add(pageData);
                                formNo = 0;
                                pageData = new List<FieldData>();
                              }
                              ++formNo;
                            }
                        // With two slots this adds the final page only when the last record landed
                        // in slot 1.
                        if (pageData.Count > 0) // Apparently the last one was not added
                            result.Add(pageData);
                        }
                    return result;
				}


		}



		/// <summary>
		/// Printer for the single-slot FrVwng backer template. With one slot, both paging modes
		/// give exactly one page per record, and every '#' field gets the suffix 1.
		/// </summary>
		[FormType("1098")]
		[FormYear(2026)]
		[Print("1098-2026-Backer-FrVwng.pdf")]
		public class Print_1098_2026_Backer_FrVwng : IPrint, IPhysicalPrint
		{
				public const string RESOURCE_NAME    = "bf25d555-a84f-43e6-a529-4f6d92429f6e";
				/// <summary>
				/// One slot per page: formNo can only be 1, so the template's slot fields must end
				/// in 1.
				/// </summary>
				public const int FORMS_PER_PAGE      = 1;

				public List<IForm1098> ExtractOperableItems(List<object> objects)
				{
					var t = typeof (IForm1098);
					return objects.Where(q => t.IsAssignableFrom (q.GetType())).Select(q => (IForm1098) q).ToList();
				}
				/// <summary>
				/// Same flow as the other classes. The resulting PDF has one page per 1098 form in
				/// the input.
				/// </summary>
				public Stream         PrintToPDF(List<object> forms, PrintParameters parameters)
				{
					List<IForm1098> operableForms = ExtractOperableItems (forms);
					if (operableForms.Count == 0)
					{
					  throw new Exception ("No printable forms found");
					}

					List<List<FieldData>> fieldData = new List<List<FieldData>>();
					foreach (IForm1098 o in operableForms)
					{
					  Form1098 real = o as Form1098;
					  fieldData.Add (real.ToFieldData());
					}

					// Even in VendorReciepient mode the loop fills only one slot here, so the two
					// modes differ only in which default fields are added: all of them, or just
					// those whose names end in "1".
					var pages = FillFormsData(fieldData, 
                                                FORMS_PER_PAGE, 
                                                parameters.FormKind == PrintParameters.FormKindEnum.VendorReciepient,
                                                parameters.DefaultData);

					Assembly thisAssembly = Assembly.GetExecutingAssembly();
					Stream inputPdfStream = thisAssembly.GetManifestResourceStream(RESOURCE_NAME);
					Generate generator = new Generate(inputPdfStream, parameters.IsDraft, parameters.PrintType == PrintParameters.PrintTypeEnum.Physical);

                    foreach (List<FieldData> formData in pages)
                        {
                            generator.ApplyDataToPage(formData);
                        }

					// The temporary path comes from Path.GetTempFileName, which creates an empty
					// file before Save writes the PDF into it.
					string tempFile = Path.GetTempFileName();
					generator.Save (tempFile);
                    var ms = new MemoryStream(File.ReadAllBytes(tempFile));
                    ms.Position = 0;
					File.Delete (tempFile);
					return ms;
				}
				/// <summary>
				/// Prints one page per form. The pre-printed offsets from the parameters are passed
				/// through to Render unchanged.
				/// </summary>
				public void           Print(List<object> forms, PrintParameters parameters)
				{
					List<IForm1098> operableForms = ExtractOperableItems (forms);
					if (operableForms.Count == 0)
					{
					  throw new Exception ("No printable forms found");
					}

					List<List<FieldData>> fieldData = new List<List<FieldData>>();
					foreach (IForm1098 o in operableForms)
					{
					  Form1098 real = o as Form1098;
					  fieldData.Add (real.ToFieldData());
					}

					var pages = FillFormsData(fieldData, 
                                                FORMS_PER_PAGE, 
                                                parameters.FormKind == PrintParameters.FormKindEnum.VendorReciepient,
                                                parameters.DefaultData);

					Assembly thisAssembly = Assembly.GetExecutingAssembly();
					Stream inputPdfStream = thisAssembly.GetManifestResourceStream(RESOURCE_NAME);
					Generate generator = new Generate(inputPdfStream, parameters.IsDraft, parameters.PrintType == PrintParameters.PrintTypeEnum.Physical);


				    foreach (List<FieldData> formData in pages)
                    {
                        generator.ApplyDataToPage(formData);
                    }

					// Pages are saved only after every record has been applied, so Render sees the
					// full set of pages at once.
					List<string> files = generator.SaveToFiles ();
					Render render = new Render(files, parameters.PrePrintedOffset, parameters.PrePrintedSizeOffset);
					render.PrintPdf();
				}
	
				private List<List<FieldData>> FillFormsData(List<List<FieldData>> data, int numberOfFormsPerPage, bool sameRecipientPerPage, List<FieldData> defaultData)
				{
				  // will pass through Names fields, and rename fields with # by 1, 2, 3...
                    var result = new List<List<FieldData>>();

                    if (sameRecipientPerPage)
                        {
                            foreach (List<FieldData> record in data)
                            {
                            var pageData = new List<FieldData>();
                                // With numberOfFormsPerPage set to 1 this loop runs once per
                                // record.
                                for (int formNo = 1; formNo <= numberOfFormsPerPage; ++formNo)
                                {
                                    foreach (FieldData recordFieldData in record)
                                    {
                                      FieldData copy = recordFieldData.Clone();
                                      if (copy.Name.Contains("#"))
                                      {
                                        copy.Name = copy.Name + formNo.ToString();
                                      }
                                      pageData.Add(copy);
                                    }
                                    if (defaultData.Count > 0)
                                    {
                                        pageData.AddRange(defaultData);
                                    }
                                }
                                result.Add(pageData);
                            }
                        }
                    else // different recipient per page
                        {
                        // With a single slot, formNo goes to 1, the page closes, formNo resets to
                        // 0, and the increment brings it back to 1 for every record.
                        int formNo = 1;
                        var pageData = new List<FieldData>();
                        foreach (List<FieldData> record in data)
                            {
                                foreach (FieldData recordFieldData in record)
                                {
                                  FieldData copy = recordFieldData.Clone();
                                  if (copy.Name.Contains("#"))
                                  {
                                    copy.Name = copy.Name + formNo.ToString();
                                  }
                                  pageData.Add(copy);
                                }
                              if (defaultData.Count > 0)
                              {
                                var defaultForm = defaultData.Where(q => q.Name.EndsWith(formNo.ToString())).ToList();
                                pageData.AddRange(defaultForm);
                              }
                              
                              // Always true here, so each record closes its page immediately.
                              if (formNo >= numberOfFormsPerPage)
                              {
                                result.Add(pageData);
                                formNo = 0;
                                pageData = new List<FieldData>();
                              }
                              ++formNo;
                            }
                        // Never adds anything in this class, because every page was already closed
                        // inside the loop.
                        if (pageData.Count > 0) // Apparently the last one was not added
                            result.Add(pageData);
                        }
                    return result;
				}


		}



		/// <summary>
		/// Printer for the single-slot FrVwng template. It pages exactly like the FrVwng backer
		/// class, so with the same inputs the two outputs have matching page counts.
		/// </summary>
		[FormType("1098")]
		[FormYear(2026)]
		[Print("1098-2026-FrVwng.pdf")]
		public class Print_1098_2026_FrVwng : IPrint, IPhysicalPrint
		{
				public const string RESOURCE_NAME    = "92debfe1-dc7f-4f84-94d9-bfe73594e92c";
				/// <summary>
				/// A single slot per page, so one form means one page.
				/// </summary>
				public const int FORMS_PER_PAGE      = 1;

				public List<IForm1098> ExtractOperableItems(List<object> objects)
				{
					var t = typeof (IForm1098);
					return objects.Where(q => t.IsAssignableFrom (q.GetType())).Select(q => (IForm1098) q).ToList();
				}
				/// <summary>
				/// Returns the filled single-slot PDF in memory. Throws when no input implements
				/// IForm1098.
				/// </summary>
				public Stream         PrintToPDF(List<object> forms, PrintParameters parameters)
				{
					List<IForm1098> operableForms = ExtractOperableItems (forms);
					if (operableForms.Count == 0)
					{
					  throw new Exception ("No printable forms found");
					}

					List<List<FieldData>> fieldData = new List<List<FieldData>>();
					foreach (IForm1098 o in operableForms)
					{
					  Form1098 real = o as Form1098;
					  fieldData.Add (real.ToFieldData());
					}

					var pages = FillFormsData(fieldData, 
                                                FORMS_PER_PAGE, 
                                                parameters.FormKind == PrintParameters.FormKindEnum.VendorReciepient,
                                                parameters.DefaultData);

					Assembly thisAssembly = Assembly.GetExecutingAssembly();
					Stream inputPdfStream = thisAssembly.GetManifestResourceStream(RESOURCE_NAME);
					// The draft flag and the physical-print flag come straight from the
					// parameters, so the same records can give different output depending on them.
					Generate generator = new Generate(inputPdfStream, parameters.IsDraft, parameters.PrintType == PrintParameters.PrintTypeEnum.Physical);

                    foreach (List<FieldData> formData in pages)
                        {
                            generator.ApplyDataToPage(formData);
                        }

					string tempFile = Path.GetTempFileName();
					generator.Save (tempFile);
                    var ms = new MemoryStream(File.ReadAllBytes(tempFile));
                    ms.Position = 0;
					File.Delete (tempFile);
					return ms;
				}
				/// <summary>
				/// Sends one page per form to Render. Nothing is returned, and failures surface as
				/// exceptions from the calls inside.
				/// </summary>
				public void           Print(List<object> forms, PrintParameters parameters)
				{
					List<IForm1098> operableForms = ExtractOperableItems (forms);
					if (operableForms.Count == 0)
					{
					  throw new Exception ("No printable forms found");
					}

					List<List<FieldData>> fieldData = new List<List<FieldData>>();
					foreach (IForm1098 o in operableForms)
					{
					  Form1098 real = o as Form1098;
					  fieldData.Add (real.ToFieldData());
					}

					var pages = FillFormsData(fieldData, 
                                                FORMS_PER_PAGE, 
                                                parameters.FormKind == PrintParameters.FormKindEnum.VendorReciepient,
                                                parameters.DefaultData);

					Assembly thisAssembly = Assembly.GetExecutingAssembly();
					Stream inputPdfStream = thisAssembly.GetManifestResourceStream(RESOURCE_NAME);
					Generate generator = new Generate(inputPdfStream, parameters.IsDraft, parameters.PrintType == PrintParameters.PrintTypeEnum.Physical);


				    foreach (List<FieldData> formData in pages)
                    {
                        generator.ApplyDataToPage(formData);
                    }

					// The saved page files are the only thing handed to Render; neither the
					// generator nor the template stream is passed along.
					List<string> files = generator.SaveToFiles ();
					Render render = new Render(files, parameters.PrePrintedOffset, parameters.PrePrintedSizeOffset);
					render.PrintPdf();
				}
	
				/// <summary>
				/// Called with one slot per page, so the result always holds one page per record,
				/// in input order.
				/// </summary>
				private List<List<FieldData>> FillFormsData(List<List<FieldData>> data, int numberOfFormsPerPage, bool sameRecipientPerPage, List<FieldData> defaultData)
				{
				  // will pass through Names fields, and rename fields with # by 1, 2, 3...
                    var result = new List<List<FieldData>>();

                    if (sameRecipientPerPage)
                        {
                            foreach (List<FieldData> record in data)
                            {
                            var pageData = new List<FieldData>();
                                // Runs once per record here, so every '#' name gets the suffix 1.
                                for (int formNo = 1; formNo <= numberOfFormsPerPage; ++formNo)
                                {
                                    foreach (FieldData recordFieldData in record)
                                    {
                                      FieldData copy = recordFieldData.Clone();
                                      if (copy.Name.Contains("#"))
                                      {
                                        copy.Name = copy.Name + formNo.ToString();
                                      }
                                      pageData.Add(copy);
                                    }
                                    if (defaultData.Count > 0)
                                    {
                                        pageData.AddRange(defaultData);
                                    }
                                }
                                result.Add(pageData);
                            }
                        }
                    else // different recipient per page
                        {
                        int formNo = 1;
                        var pageData = new List<FieldData>();
                        foreach (List<FieldData> record in data)
                            {
                                foreach (FieldData recordFieldData in record)
                                {
                                  FieldData copy = recordFieldData.Clone();
                                  if (copy.Name.Contains("#"))
                                  {
                                    copy.Name = copy.Name + formNo.ToString();
                                  }
                                  pageData.Add(copy);
                                }
                              // With one slot, only default fields whose names end in "1" are ever
                              // added in packed mode.
                              if (defaultData.Count > 0)
                              {
                                var defaultForm = defaultData.Where(q => q.Name.EndsWith(formNo.ToString())).ToList();
                                pageData.AddRange(defaultForm);
                              }
                              
                              if (formNo >= numberOfFormsPerPage)
                              {
                                result.Add(pageData);
                                // formNo drops back to 0 and is raised to 1 below, so the next
                                // record also starts a new page.
                                formNo = 0;
                                pageData = new List<FieldData>();
                              }
                              ++formNo;
                            }
                        if (pageData.Count > 0) // Apparently the last one was not added
                            result.Add(pageData);
                        }
                    // An empty data list returns an empty page list, but both callers throw before
                    // reaching this when no forms match.
                    return result;
				}


		}



}
