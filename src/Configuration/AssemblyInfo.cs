using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.ObjectModel;

namespace TorveTia.ValraDex.Configuration
{
    //*****************************************************************************************
    //*****************************************************************************************
    /// <summary>
    /// Provides information about an assembly
    /// </summary>
    //*****************************************************************************************
    //*****************************************************************************************
    public class AssemblyInfo
    {

        private Assembly _assembly = null;
        private string _companyName = null;
        private string _copyright = null;
        private string _description = null;
        private string _productName = null;
        private string _title = null;
        private string _trademark = null;

        
        #region ctor

        //*****************************************************************************************
        /// <summary>
        /// Default ctor
        /// Initializes a new AssemblyInfo based on the current entry assembly.     
        /// </summary>
        //*****************************************************************************************
        public AssemblyInfo()
        {
            _assembly = Assembly.GetEntryAssembly();
        }

        //*****************************************************************************************
        /// <summary>
        /// Initializes a new instance of the AssemblyInfo class.
        /// </summary>
        /// <param name="currentAssembly">
        /// Assembly for which assembly information will be retrieved
        /// </param>
        //*****************************************************************************************
        public AssemblyInfo(Assembly currentAssembly)
        {
            if (currentAssembly == null)
            {
                throw new NullReferenceException("Es muss eine Assembly übergeben werden");
            }

            _assembly = currentAssembly;
        }

        #endregion

        #region Properties

        //*****************************************************************************************
        /// <summary>
        /// Gets the current assembly
        /// </summary>
        //*****************************************************************************************
        public Assembly Assembly
        {
            get { return _assembly; }
        }

        public string AssemblyFullName
        {
            get
            {
                return _assembly.FullName;

            }

        }
        public string AssemblyName
        {
            get
            {
                return _assembly.GetName().Name;

            }

        }

        public string PublicKeyToken
        {
            get
            {

                byte[] tokenBytes = _assembly.GetName().GetPublicKeyToken();
                string token = "";
                for (int i = 0; i < tokenBytes.GetLength(0); i++)
                {
                    token += string.Format("{0:x2}", tokenBytes[i]);
                }
                return token;
            }
        }


        //*****************************************************************************************
        /// <summary>
        /// Gets the company information for this assembly 
        /// </summary>
        //*****************************************************************************************
        public string CompanyName
        {
            get
            {
                if (string.IsNullOrEmpty(_companyName))
                {
                    AssemblyCompanyAttribute attribute = GetAttribute<AssemblyCompanyAttribute>();
                    if (attribute == null)
                    {
                        _companyName = string.Empty;
                    }
                    else
                    {
                        _companyName = attribute.Company;
                    }
                }

                return _companyName;
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets the copyright information for this assembly 
        /// </summary>
        //*****************************************************************************************
        public string Copyright
        {
            get
            {
                if (string.IsNullOrEmpty(_copyright))
                {
                    AssemblyCopyrightAttribute attribute = GetAttribute<AssemblyCopyrightAttribute>();
                    if (attribute == null)
                    {
                        _copyright = string.Empty;
                    }
                    else
                    {
                        _copyright = attribute.Copyright;
                    }
                }

                return _copyright;
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets the description for this assembly 
        /// </summary>
        //*****************************************************************************************
        public string Description
        {
            get
            {
                if (string.IsNullOrEmpty(_description))
                {
                    AssemblyDescriptionAttribute attribute = GetAttribute<AssemblyDescriptionAttribute>();
                    if (attribute == null)
                    {
                        _description = string.Empty;
                    }
                    else
                    {
                        _description = attribute.Description;
                    }
                }

                return _description;
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets the product name for this assembly 
        /// </summary>
        //*****************************************************************************************
        public string ProductName
        {
            get
            {
                if (string.IsNullOrEmpty(_productName))
                {
                    AssemblyProductAttribute attribute = GetAttribute<AssemblyProductAttribute>();
                    if (attribute == null)
                    {
                        _productName = string.Empty;
                    }
                    else
                    {
                        _productName = attribute.Product;
                    }
                }

                return _productName;
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets the product title of this assembly
        /// </summary>
        //*****************************************************************************************
        public string Title
        {
            get
            {
                if (string.IsNullOrEmpty(_title))
                {
                    AssemblyTitleAttribute attribute = GetAttribute<AssemblyTitleAttribute>();
                    if (attribute == null)
                    {
                        _title = string.Empty;
                    }
                    else
                    {
                        _title = attribute.Title;
                    }
                }

                return _title;
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets the Trademark of this assembly.
        /// </summary>
        //*****************************************************************************************
        public string Trademark
        {
            get
            {
                if (string.IsNullOrEmpty(_trademark))
                {
                    AssemblyTrademarkAttribute attribute = GetAttribute<AssemblyTrademarkAttribute>();
                    if (attribute == null)
                    {
                        _trademark = string.Empty;
                    }
                    else
                    {
                        _trademark = attribute.Trademark;
                    }
                }

                return _trademark;
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets the version of this assembly
        /// </summary>
        //*****************************************************************************************
        public Version Version
        {
            get
            {
                return _assembly.GetName().Version;
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets the amount of physical memory mapped to the process context.
        /// </summary>
        //*****************************************************************************************
        public long WorkingSet
        {
            get
            {
                return Environment.WorkingSet;
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets the directory (path) of the this assembly 
        /// </summary>
        //*****************************************************************************************
        public string DirectoryPath
        {
            get
            {
                return Path.GetDirectoryName(_assembly.Location);
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets this directory of this assembly 
        /// </summary>
        //*****************************************************************************************
        public DirectoryInfo Directory
        {
            get
            {
                return new DirectoryInfo(Path.GetDirectoryName(_assembly.Location));
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets a stack trace that describes all active stack frames of the current thread.
        /// </summary>
        //*****************************************************************************************
        public string StackTrace
        {
            get
            {
                return Environment.StackTrace;
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// Gets a  list of all assemblies loaded into the current application domain
        /// </summary>
        //*****************************************************************************************
        public ReadOnlyCollection<Assembly> LoadedAssemblies
        {
            get
            {
                List<Assembly> loadedAssemblies = new List<Assembly>();
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

                for (int i = 0; i < assemblies.Length; i++)
                {
                    loadedAssemblies.Add(assemblies[i]);
                }

                return new ReadOnlyCollection<Assembly>(loadedAssemblies);
            }
        }

        #endregion

        #region Methods

        //*****************************************************************************************
        /// <summary>
        /// Gets the value of the specified attribute in this assembly
        /// </summary>
        //*****************************************************************************************
        private T GetAttribute<T>() where T : Attribute
        {
            T[] attributes = (T[])_assembly.GetCustomAttributes(typeof(T), true);
            if (attributes.Length == 0)
            {
                return null;
            }

            return attributes[0];
        }


        public string GetAssemblyInfo(int mode)
        {
            string sCheck = null;

            sCheck = _assembly.ToString();

            return sCheck;
        }


        public string GetHref(string folder)
        {
            string file_path = "file:///" + Path.Combine(folder, this.AssemblyName + ".dll");
            return file_path;
        }
        #endregion
    }
}
