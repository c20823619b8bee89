/*
 * Reads and writes two kinds of per-document storage on a Word document: document variables
 * through the typed Variables collection, and custom document properties through late-bound
 * reflection calls. The property methods walk the collection by index, using GetPropertyValue to
 * fetch Count, Item, Name and Value, and then either update the matching entry or add a new string
 * property. The two flag getters build on ReadDocumentProperty and turn the stored text into a
 * bool. The variable and property read/write methods pass caught failures to ExceptionPublisher
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using System.Windows.Forms;
using System.Reflection;
using ValuePRO_Office_Plugin_Library.Common;


namespace ValuePRO_Office_Word_Plugin.Common
{
    public class DocumentHelper
    {
        /// <summary>
        /// Updates the variable whose name matches exactly, using case-sensitive string equality,
        /// or adds it when none matches. A null document or a null Variables collection makes the
        /// call do nothing.
        /// </summary>
        public static void SetVariable(_Document currentWordDoc, string variable, string value)
        {
            if (currentWordDoc != null)
            {
                if (currentWordDoc.Variables != null)
                {
                    try
                    {
                        bool found = false;

                        // Both branches add the variable when nothing matched; the Count check
                        // only skips the scan when the collection is empty.
                        if (currentWordDoc.Variables.Count > 0)
                        {
                            foreach (Variable var in currentWordDoc.Variables)
                            {
                                if (var.Name == variable)
                                {
                                    var.Value = value;
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                currentWordDoc.Variables.Add(variable, value);
                            }
                        }
                        else
                        {
                            currentWordDoc.Variables.Add(variable, value);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        //Send exception
                        ExceptionPublisher.PublishEx(exception, false);
                    }

                }
            }
        }

        /// <summary>
        /// Returns the value of the first variable with exactly this name, as text. A missing name,
        /// a null document and a caught exception all give null, so callers cannot tell these cases
        /// apart.
        /// </summary>
        public static string GetVariable(_Document currentWordDoc, string variable)
        {
            if (currentWordDoc != null)
            {
                try
                {
                    foreach (Variable var in currentWordDoc.Variables)
                    {
                        if (var.Name == variable)
                        {
                            return var.Value.ToString();
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    //Send exception
                    ExceptionPublisher.PublishEx(exception, false);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a property by name through InvokeMember and passes parameters as index arguments,
        /// so Item with 3 fetches the third entry. Any exception is swallowed and null is returned,
        /// which callers then see as a missing value.
        /// </summary>
        public static object GetPropertyValue(object source, string name, params object[] parameters)
        {
            try
            {
                return source.GetType().InvokeMember(name, BindingFlags.GetProperty, null,
                 source, parameters);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sets a custom document property to a string, matching on the exact name; when no entry
        /// matches, a new string property is added with LinkToContent false.
        /// </summary>
        public static void SetProperties(_Document currentWordDoc, string propertyName, string propertyValue)
        {

            if (currentWordDoc?.CustomDocumentProperties != null)            
            {
                try
                {
                    dynamic customProps = currentWordDoc.CustomDocumentProperties;
                    Type customPropsType = customProps.GetType();

                    bool notFound = true;
                    // Office collections are 1-based, so with a Count of 3 the loop asks for Item
                    // 1, 2 and 3.
                    int count = Convert.ToInt32(GetPropertyValue(customProps, "Count"));

                    for (int i = 1; i <= count; i++)
                    {
                        dynamic obj = GetPropertyValue(customProps, "Item", i);
                        // If Name cannot be read, GetPropertyValue returns null and ToString
                        // throws here; the catch below publishes the error and the property is
                        // left unchanged.
                        string name = GetPropertyValue(obj, "Name").ToString();

                        if (name == propertyName)
                        {
                            obj.GetType().InvokeMember(
                                "Value",
                                BindingFlags.SetProperty,
                                null,
                                obj,
                                new object[] { propertyValue }
                            );

                            notFound = false;

                            break;
                        }
                    }

                    if (notFound)
                    {
                        // The arguments follow the DocumentProperties.Add order: name,
                        // LinkToContent, type, value.
                        object[] parameters = { propertyName, false,
                            Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString, propertyValue };
                        customPropsType.InvokeMember("Add", BindingFlags.InvokeMethod, null, customProps, parameters);
                    }
                }
                catch (System.Exception exception)
                {
                    //Send exception
                    ExceptionPublisher.PublishEx(exception, false);
                }

            }
        }

        /// <summary>
        /// Returns the named custom property's value as text. A null document, an absent name or a
        /// failed read all give an empty string, and the flag getters rely on that empty string to
        /// detect a missing property.
        /// </summary>
        public static string ReadDocumentProperty(_Document currentWordDoc, string propertyName)
        {
            string value = "";

            
            if (currentWordDoc?.CustomDocumentProperties != null)            
            {
                try
                {
                    dynamic customProps = currentWordDoc.CustomDocumentProperties;

                    int count = Convert.ToInt32(GetPropertyValue(customProps, "Count"));

                    for (int i = 1; i <= count; i++)
                    {
                        dynamic obj = GetPropertyValue(customProps, "Item", i);
                        string name = GetPropertyValue(obj, "Name").ToString();

                        if (name == propertyName)
                        {
                            // A Value of null makes ToString throw here; the catch publishes the
                            // error and value stays empty.
                            value = obj.GetType().InvokeMember("Value", BindingFlags.GetProperty, null, obj, new object[] { }).ToString();

                            break;
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    //Send exception
                    ExceptionPublisher.PublishEx(exception, false);
                }
            }
            return value;
        }

        /// <summary>
        /// Returns true when the property is absent. Otherwise Convert.ToBoolean accepts only
        /// "True" or "False" in any letter case, so "true" gives true, while "yes" throws a
        /// FormatException that nothing here catches.
        /// </summary>
        public static bool GetSkipAllValuePROEvents(_Document currentWordDoc)
        {
            string s_value = ReadDocumentProperty(currentWordDoc, "SkipAllValuePROEvents");
            bool value = true; // Default value if document proprperty not found

            if (s_value.Length > 0)
            {
                value = Convert.ToBoolean(s_value);
            }

            return value;
        }

        /// <summary>
        /// Follows the same rule as GetSkipAllValuePROEvents, applied to the
        /// SkipContentControlEvents property.
        /// </summary>
        public static bool GetSkipContentControlEvents(_Document currentWordDoc)
        {
            string s_value = ReadDocumentProperty(currentWordDoc, "SkipContentControlEvents");
            bool value = true; // Default value if document proprperty not found

            if (s_value.Length > 0)
            {
                value = Convert.ToBoolean(s_value);
            }

            return value;
        }

        /// <summary>
        /// Copies every custom property into a dictionary keyed by name and stores a null value as
        /// an empty string. This method has no catch, so a duplicate name makes Dictionary.Add
        /// throw ArgumentException to the caller.
        /// </summary>
        public static Dictionary<string, string> GetCustomProperties(object customProps)
        {
            Dictionary<string, string> results = new Dictionary<string, string>();

            int count = Convert.ToInt32(GetPropertyValue(customProps, "Count"));

            for (int i = 1; i <= count; i++)
            {
                dynamic obj = GetPropertyValue(customProps, "Item", i);
                dynamic val = GetPropertyValue(obj, "Value");
                string name = GetPropertyValue(obj, "Name").ToString();

                results.Add(name, val?.ToString() ?? "");
            }

            return results;
        }
    }
}
