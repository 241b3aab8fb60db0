/*
 * Holds the app's printing form choices: it scans the Forms subdirectory recursively for .j2
 * templates, parses each into a PrintingForm, and splits them into label and report lists sorted
 * by name. Setting SelectedForm raises a change notification, and the handler wired in the
 * constructor saves the chosen form's name to preferences. Init must be called after construction
 * to restore the saved form or fall back to a default label form; because the handler is already
 * attached, that restore also writes the name back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.config;
using com.nortetor.cordage.printing;
using java.nio.file;
using ReadyShipper.Properties;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Printing
{
    public class PrintingSettings : PropertyNotifier
    {
        private Preferences _preferences;

        public const string DEFAULT_4X6_FORM_NAME = "Thermal 4x6 Label";
        public const string STANDARD_LANDSCAPE_FORM_NAME = "Standard Landscape";
        public const string STANDARD_PORTRAIT_FORM_NAME = "Standard Portrait";
        public const string PICK_REPORT_FORM_NAME = "Pick Report";
        public const string SHIP_MANIFEST_REPORT_FORM_NAME = "Shipped Manifest Report";
        public const string PACKING_SLIP_REPORT_FORM_NAME = "Packing Slip Report";
        private PrintingForm _selectedForm;

        /// <summary>
        /// Each list initializer runs its own scan and parse of the Forms folder, so the label and
        /// report lists hold separate PrintingForm objects.
        /// </summary>
        public List<PrintingForm> AllLabelForms = GetAvailableForms().Where(form => form.Type != JinjaHtmlForm.PageType.REPORT).ToList();
        public List<PrintingForm> AllReportForms = GetAvailableForms().Where(form => form.Type == JinjaHtmlForm.PageType.REPORT).ToList();

        public PrintingSettings(Preferences preferences)
        {
            _preferences = preferences;
            this.PropertyChanged += PrintingSettings_PropertyChanged;
        }

        private void PrintingSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only non-null selections are saved, so clearing SelectedForm keeps the previously
            // stored name.
            if (e.PropertyName != "SelectedForm" || this.SelectedForm == null) return;

            _preferences?.setValue(RegistryKey.SETTINGS_FORM_STYLE, SelectedForm.Name);
        }

        public void Init()
        {
            SelectedForm = GetEffectivePrintingForm();
        }

        public PrintingForm GetEffectivePrintingForm()
        {
            var selectedForm = GetSavedForm();
            selectedForm = selectedForm ?? GetDefaultLabelForm();
            return selectedForm;
        }

        private PrintingForm GetSavedForm()
        {
            if (_preferences == null) return null;

            var formName = _preferences.getValue(RegistryKey.SETTINGS_FORM_STYLE).ToObject().ToString();
            // Only label forms are searched, so a saved report form name yields null and the
            // default label form is used instead.
            return FindLabelForm(formName);
        }

        private PrintingForm GetDefaultLabelForm()
        {
            // If no form is named exactly DEFAULT_4X6_FORM_NAME, the first label form by name is
            // used; with no label forms at all this returns null.
            return FindLabelForm(DEFAULT_4X6_FORM_NAME) ??
                AllLabelForms.FirstOrDefault();
        }

        private PrintingForm FindLabelForm(string formName)
        {
            // Case-sensitive exact match; a null formName never matches, since Equals(null) is
            // false.
            return AllLabelForms.FirstOrDefault(form => form.Name.Equals(formName));
        }

        private static List<PrintingForm> GetAvailableForms()
        {
            // Templates at any depth below Forms are included; sorting by Name gives the lists a
            // stable order whatever order the directory walk yields.
            return GetAllFilesWithExtension(Env.GetAppSubDirectory("Forms"), ".j2")
                .Select(path => createPrintingForm(path))
                .OrderBy(form => form.Name)
                .ToList();
        }

        private static PrintingForm createPrintingForm(string path) {

            var form = new JinjaHtmlForm(Paths.get(path));

            var retVal = new PrintingForm();

            retVal.Path = path;
            // Without a name in the template, the file name with its extension is used, for
            // example "label.j2".
            retVal.Name = form.getName().isSet() ? form.getName().getString() : System.IO.Path.GetFileName(path);

            // Dimensions are converted to inches; an unset width or height leaves that
            // PrintingForm property unassigned.
            var width = form.getWidth().asDBDecimal(com.nortetor.cordage.util.dbtypes.DBLength.Unit.IN);
            if (width.isSet()) {
                retVal.Width = width.asBigDecimal(-1).floatValue();
            }

            var height = form.getHeight().asDBDecimal(com.nortetor.cordage.util.dbtypes.DBLength.Unit.IN);
            if (height.isSet()) {
                retVal.Height = height.asBigDecimal(-1).floatValue();
            }

            if (form.getOrientation().isPresent()) {
                retVal.Orientation = (JinjaHtmlForm.PageOrientation)form.getOrientation().get();
            }

            if (form.getType().isPresent()) {
                retVal.Type = (JinjaHtmlForm.PageType)form.getType().get();
            }

            retVal.IsIMb = form.getIsIMb().booleanValue(false);

            return retVal;
        }

        public PrintingForm SelectedForm
        {
            get { return _selectedForm; }
            set
            {
                // Skipping equal values avoids firing PropertyChanged, and with it a preference
                // write, when the same form is assigned again.
                if (Equals(_selectedForm, value))
                    return;
                _selectedForm = value;
                OnPropertyChanged();
            }
        }
        public static List<string> GetAllFilesWithExtension(string dir, string extension)
        {
            // Blank but non-null arguments also throw ArgumentNullException.
            if (string.IsNullOrWhiteSpace(dir)) throw new ArgumentNullException("dir");
            if (string.IsNullOrWhiteSpace(extension)) throw new ArgumentNullException("extension");

            try
            {
                // Any error during the walk, such as a missing or unreadable folder, is logged and
                // yields an empty list, so one bad subfolder empties the whole result.
                return DoGetAllFilesWithExtension(dir, extension);
            }
            catch (Exception e)
            {
                Log.Error(e.ToUnhandledString());
                return new List<string>();
            }

        }
        private static List<string> DoGetAllFilesWithExtension(string dir, string extension)
        {
            // FileInfo.Extension includes the dot and the comparison ignores case, so ".J2"
            // matches ".j2"; directories come out of the walk too and are dropped by the type
            // test.
            var files =
                from fileSystemInfo in GetAllFilesAndDirectories(dir)
                where (fileSystemInfo is System.IO.FileInfo) &&
                      String.Compare(fileSystemInfo.Extension, extension, StringComparison.OrdinalIgnoreCase) == 0
                select fileSystemInfo.FullName;

            // ToList forces the lazy walk to run here, inside the caller's try, so errors from the
            // walk are caught there.
            return files.ToList();
        }

        /// <summary>
        /// As an iterator, this method runs nothing, including the argument check, until
        /// enumeration starts.
        /// </summary>
        public static IEnumerable<System.IO.FileSystemInfo> GetAllFilesAndDirectories(string dir)
        {
            if (string.IsNullOrWhiteSpace(dir)) throw new ArgumentNullException("dir");

            var curDir = new System.IO.DirectoryInfo(dir);
            // A stack gives a depth-first walk without recursion; children are popped in reverse
            // of the order GetFileSystemInfos returned them.
            var todoList = new Stack<System.IO.FileSystemInfo>();
            todoList.Push(curDir);    // initial directory

            while (todoList.Count > 0)
            {
                System.IO.FileSystemInfo curFile = todoList.Pop();

                // give back the current directory or file
                var d = curFile as System.IO.DirectoryInfo;
                if (d != null)
                {
                    // The root directory itself is yielded first, before anything inside it.
                    yield return d;

                    // GetFileSystemInfos throws for a missing or inaccessible directory, which
                    // ends the enumeration with that exception.
                    foreach (var subFileOrDir in d.GetFileSystemInfos())
                        todoList.Push(subFileOrDir);
                }
                else
                {
                    yield return curFile;
                }
            }
        }
    }
}
