#undef DEBUG
#define DEBUGx

#undef DEBUGx1
#undef DEBUGx2
#undef DEBUGx3

using System;


using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;

using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

using System.Management;

using System.ComponentModel;


using TorveTia.ValraDex.XML.Serialization;
using TorveTia.ValraDex.DirectoryServices;
using TorveTia.ValraDex.Text;


namespace TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender
{
    /// <summary>
    /// One supported attribute value type: the attributeSyntax OID, the matching oMSyntax number, a
    /// display name, and the matching ActiveDirectorySyntax value.
    /// </summary>
    public class AttributeSyntax
    {

        public String Syntax { get; set; }
        public Int16 oMSyntax { get; set; }

        public String Name { get; set; }
        public ActiveDirectorySyntax ADSyntax { get; set; }


        /// <summary>
        /// The constructor is public, but only instances yielded by Values can be found by the
        /// lookup methods.
        /// </summary>
        public AttributeSyntax(String AttributeSyntax, Int16 oMSyntax, String Name, ActiveDirectorySyntax ADSyntax)
        {
            this.Syntax = AttributeSyntax;
            this.oMSyntax = oMSyntax;
            this.Name = Name;
            this.ADSyntax = ADSyntax;
        }

        /// <summary>
        /// Only the syntaxes yielded here can be found by FromString and FromActiveDirectorySyntax.
        /// A new static instance must also be added here, or lookups will never return it.
        /// </summary>
        public static IEnumerable<AttributeSyntax> Values
        {
            get
            {
                yield return BOOLEAN;
                yield return INTEGER;
                yield return LARGE_INTEGER;
                yield return NUMERIC_STRING;
                yield return TIME;
                yield return UNICODE;
            }
        }

        public static AttributeSyntax FromString(String attributeSyntaxString)
        {
            AttributeSyntax attributeSyntax = null;
            // A null argument skips the search and returns null. An unknown OID string also
            // returns null, so callers must check the result.
            if (attributeSyntaxString is string)
            {
                foreach (AttributeSyntax test in AttributeSyntax.Values)
                {
                    if (test.Syntax.Equals(attributeSyntaxString, StringComparison.InvariantCultureIgnoreCase))
                    {
                        attributeSyntax = test;
                        break;
                    }

                }//end foreach (AttributeSyntaxType test in AttributeSyntaxType.Values)

            }// end if (attributeSyntaxString is string)

            return attributeSyntax;

        }// public static AttributeSyntaxType GetAttributeSyntaxType(String attributeSyntaxString) 

        public static AttributeSyntax FromActiveDirectorySyntax(ActiveDirectorySyntax activeDirectorySyntax)
        {
            AttributeSyntax attributeSyntax = null;

            foreach (AttributeSyntax test in AttributeSyntax.Values)
            {
                // There is no break here, so if two entries shared an ADSyntax the last one in
                // Values would win. As listed, each ADSyntax appears once.
                if (test.ADSyntax == activeDirectorySyntax)
                {
                    attributeSyntax = test;
                }

            }//end foreach (AttributeSyntaxType test in AttributeSyntaxType.Values)

            return attributeSyntax;

        }// public static AttributeSyntaxType GetAttributeSyntaxType(ActiveDirectorySyntax activeDirectorySyntax) 


        public static readonly AttributeSyntax NUMERIC_STRING = new AttributeSyntax
                                                                     (
                                                                         "2.5.5.6",
                                                                         18,
                                                                         "Numeric String",
                                                                         ActiveDirectorySyntax.NumericString
                                                                     );


        public static readonly AttributeSyntax BOOLEAN = new AttributeSyntax
                                                                     (
                                                                         "2.5.5.8",
                                                                         1,
                                                                         "Boolean",
                                                                         ActiveDirectorySyntax.Bool
                                                                     );


        public static readonly AttributeSyntax INTEGER = new AttributeSyntax
                                                                     (
                                                                         "2.5.5.9",
                                                                         2,
                                                                         "Integer",
                                                                         ActiveDirectorySyntax.Int
                                                                     );


        public static readonly AttributeSyntax TIME = new AttributeSyntax
                                                                     (
                                                                         "2.5.5.11",
                                                                         23,
                                                                         "Time",
                                                                         ActiveDirectorySyntax.UtcTime
                                                                     );


        public static readonly AttributeSyntax UNICODE = new AttributeSyntax
                                                                     (
                                                                         "2.5.5.12",
                                                                         64,
                                                                         "Unicode",
                                                                         ActiveDirectorySyntax.DirectoryString
                                                                     );


        public static readonly AttributeSyntax LARGE_INTEGER = new AttributeSyntax
                                                                     (
                                                                         "2.5.5.16",
                                                                         65,
                                                                         "Large Integer",
                                                                         ActiveDirectorySyntax.Int64
                                                                     );


    }//AttributeSyntaxType


}//END NAMESPACE TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender

namespace TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender
{

    #region CLASSES/2015_10_13/AuxiliaryClassSchema.cs

    /// <summary>
    /// Only Name, CommonName, LdapDisplayName, AdminDisplayName, AdminDescription, GovernsID and
    /// the Type attribute are written to XML. Exists, IsDefunct, Create and SchemaClassType are
    /// marked XmlIgnore, so they return to their defaults after a round trip.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("AuxiliaryClassSchema", Namespace = "")]
    public class AuxiliaryClassSchema : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region "Properties"
        private String _name { get; set; }
        private String _commonName { get; set; }
        private String _ldapDisplayName { get; set; }
        private String _adminDisplayName { get; set; }
        private String _adminDescription { get; set; }
        private String _governsID { get; set; }

        private Boolean _exists { get; set; }
        private Boolean _isDefunct { get; set; }
        private Boolean _create { get; set; }

        private SchemaClassTypes _schemaClassType { get; set; }
        private String _type { get; set; }
        #endregion "Properties"

        #region "Constructors"

        #region "public AuxiliaryClassSchema()"
        /// <summary>
        /// Constructor 1
        /// </summary>
        public AuxiliaryClassSchema()
        {

            _name = "";
            _commonName = "";
            _ldapDisplayName = "";
            _adminDisplayName = "";
            _adminDescription = "";
            _governsID = "";
            _exists = false;
            // A new object starts as defunct and not existing; the caller has to change these
            // flags.
            _isDefunct = true;
            _create = false;
            _schemaClassType = null;
            _type = null;
        }//end public AuxiliaryClassSchema()

        #endregion "public AuxiliaryClassSchema()"

        #region "public AuxiliaryClassSchema(String Name,..., SchemaClassType ....)"

        /// <summary>
        /// Constructor 2
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="CommonName"></param>
        /// <param name="LdapDisplayName"></param>
        /// <param name="AdminDescription"></param>
        /// <param name="GovernsID"></param>
        public AuxiliaryClassSchema(String Name, String CommonName, String LdapDisplayName, String AdminDisplayName, String AdminDescription, String GovernsID, bool Exists, bool IsDefunct, bool Create, SchemaClassTypes SchemaTypeClass)
        {
            this._name = Name;
            this._commonName = CommonName;
            this._ldapDisplayName = LdapDisplayName;
            this._adminDisplayName = AdminDisplayName;
            this._adminDescription = AdminDescription;
            this._governsID = GovernsID;

            this._exists = Exists;
            this._isDefunct = IsDefunct;
            this._create = Create;

            this._schemaClassType = SchemaTypeClass;

            /**
             * Attribute type is not serialized, but if the object is built 
             * through some throutine building calling this constructor we 
             * can keep link who is serialized with who is not lost.
             */
            if (_schemaClassType != null)
            {
                _type = _schemaClassType.CN;
            } 


        }//end public AuxiliaryClassSchema(String Name,..., SchemaClassType ....)

        #endregion "public AuxiliaryClassSchema(String Name,..., SchemaClassType ....)"

        #region "internal AuxiliaryClassSchema(ActiveDirectorySchemaClass SchemaClass)"

        /// <summary>
        /// Constructor 3
        /// </summary>
        /// <param name="SchemaClass"></param>
        internal AuxiliaryClassSchema(ActiveDirectorySchemaClass SchemaClass)
        {
            this._name = SchemaClass.Name;
            this._commonName = SchemaClass.CommonName;
            // The directory class supplies only a common name, so it is also used as the LDAP
            // display name and the admin display name.
            this._ldapDisplayName = SchemaClass.CommonName;
            this._adminDescription = SchemaClass.Description;
            this._adminDisplayName = SchemaClass.CommonName;
            this._create = false;
            this._exists = false;
            this._isDefunct = true;
            this._governsID = SchemaClass.Oid;
            // No class type is known here, so _type stays null, and BuildDNSchemaConfiguration
            // will throw until SchemaClassType or Type is set.
            this._schemaClassType = null;

        }//end internal AuxiliaryClassSchema(ActiveDirectorySchemaClass SchemaClass)

        #endregion "internal AuxiliaryClassSchema(ActiveDirectorySchemaClass SchemaClass)"


        #endregion "Constructors"

        #region "[DisplayName("Name")] [XmlElement("Name")] public String Name"

        [DisplayName("Name")]
        [XmlElement("Name")]
        public String Name
        {
            get
            {
                return _name;
            }//End Get 

            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }//End Set
        }//end [DisplayName("Name")] [XmlElement("Name")] public String Name

        #endregion "[DisplayName("Name")] [XmlElement("Name")] public String Name"

        #region "[XmlElement("CommonName")] [DisplayName("CommonName")] Public String CommonName"

        [XmlElement("CommonName")]
        [DisplayName("CommonName")]
        public String CommonName
        {
            get
            {
                return _commonName;
            }//End Get 

            set
            {
                _commonName = value;
                NotifyPropertyChanged("CommonName");
            }//End Set
        }//end [XmlElement("CommonName")] [DisplayName("CommonName")] Public String CommonName


        #endregion "[XmlElement("CommonName")] [DisplayName("CommonName")] Public String CommonName"

        #region "LdapDisplayName"

        [DisplayName("LdapDisplayName")]
        [XmlElement("LdapDisplayName")]
        public String LdapDisplayName
        {
            get
            {
                return _ldapDisplayName;
            }//End Get 

            set
            {
                _ldapDisplayName = value;
                NotifyPropertyChanged("LdapDisplayName");
            }//End Set
        }//end public String LdapDisplayName

        #endregion "LdapDisplayName"

        #region "AdminDisplayName"

        [DisplayName("AdminDisplayName")]
        [XmlElement("AdminDisplayName")]
        public String AdminDisplayName
        {
            get
            {
                return _adminDisplayName;
            }//End Get 

            set
            {
                _adminDisplayName = value;
                NotifyPropertyChanged("AdminDisplayName");
            }//End Set
        }//end public String AdminDisplayName

        #endregion "AdminDisplayName"

        #region "AdminDescription"

        [DisplayName("AdminDescription")]
        [XmlElement("AdminDescription")]
        public String AdminDescription
        {
            get
            {
                return _adminDescription;
            }//End Get 

            set
            {
                _adminDescription = value;
                NotifyPropertyChanged("AdminDescription");
            }//End Set
        }//end public String AdminDescription

        #endregion "AdminDescription"

        #region "GovernsID"

        [XmlElement("GovernsID")]
        [DisplayName("GovernsID")]
        public String GovernsID
        {
            get
            {
                return _governsID;
            }//End Get 

            set
            {
                _governsID = value;
                NotifyPropertyChanged("GovernsID");
            }//End Set
        }//end public String GovernsID (oid)

        #endregion "GovernsID"

        #region "[XmlIgnore] [DisplayName("Exists")] public Boolean Exists"

        [XmlIgnore]
        [DisplayName("Exists")]
        public Boolean Exists
        {
            get
            {
                return _exists;
            }//End Get 

            set
            {
                _exists = value;
                NotifyPropertyChanged("Exists");
            }//End Set
        }//end [XmlIgnore] [DisplayName("Exists")] public Boolean Exists

        #endregion "[XmlIgnore] [DisplayName("Exists")] public Boolean Exists"

        #region "[DisplayName("Is Defunct")] [XmlIgnore] public Boolean IsDefunct"

        [XmlIgnore]
        [DisplayName("Is Defunct")]
        public Boolean IsDefunct
        {
            get
            {
                return _isDefunct;
            }//End Get 

            set
            {
                _isDefunct = value;
                NotifyPropertyChanged("IsDefunct");
            }//End Set
        }//end [DisplayName("Is Defunct")] [XmlIgnore] public Boolean IsDefunct

        #endregion "[DisplayName("Is Defunct")] [XmlIgnore] public Boolean IsDefunct"

        #region "[DisplayName("Create")] [XmlIgnore] public Boolean Create"

        [XmlIgnore]
        [DisplayName("Create")]
        public Boolean Create
        {
            get
            {
                return _create;
            }//End Get 

            set
            {
                _create = value;
                NotifyPropertyChanged("Create");
            }//End Set
        }//end [DisplayName("Create")] [XmlIgnore] public Boolean Create

        #endregion "[DisplayName("Create")] [XmlIgnore] public Boolean Create"

        #region "[Browsable(false)] [XmlIgnore] public SchemaClassTypes SchemaClassType"

        [Browsable(false)]
        [XmlIgnore]
        public SchemaClassTypes SchemaClassType
        {
            get
            {
                return _schemaClassType;
            }//End Get 

            set
            {
                _schemaClassType = value;
                /**
                 * Attribute type is not serialized, but if the object is built 
                 * through some throutine calling object property we can keep 
                 * link who is serialized with who is not lost.
                 */
                if (_schemaClassType != null)
                {
                    _type = _schemaClassType.CN;
                }

                NotifyPropertyChanged("SchemaClassType");

            }//End Set
        }//end [Browsable(false)] [XmlIgnore] public SchemaClassTypes SchemaClassType

        #endregion "[Browsable(false)] [XmlIgnore] public SchemaClassTypes SchemaClassType"

        #region "Link To SchemaClassTypes"

        [Browsable(false)]
        [XmlAttribute]
        public String Type
        {
            get
            {
                return _type;
            }//End Get 

            set
            {
                _type = value;

                // During deserialization the XmlSerializer sets Type, and this rebuilds
                // SchemaClassType from the stored CN. An unknown CN can leave SchemaClassType
                // null.
                if (_type != null )
                {
                    //SHOULD BE NOT NULL, BUT DO THE TEST FORK!
                    _schemaClassType = SchemaClassTypes.FromString(_type);
                }//if (_schemaClassType != null)
                NotifyPropertyChanged("Type");
            }//End Set
        }//end public String Type

        #endregion "Link To SchemaClassTypes"


        private void NotifyPropertyChanged(String name)
        {
            // This handles the case where no listeners are attached.
            if (PropertyChanged != null)
            {                
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }//end private void NotifyPropertyChanged(String name)


        #region "public Boolean IsValid()"

        /// <summary>
        /// Validates the attribute
        /// </summary>
        /// <returns></returns>
        public Boolean IsValid()
        {

            Boolean isValid = true;

            // Every text field must be non-null and non-empty. The flags and the class type are
            // not checked, so a valid object can still have a null SchemaClassType.
            if (TextFunctions.AtLeastOneIsNullOrEmpty(_name, _commonName, _ldapDisplayName, _adminDisplayName, _adminDescription, _governsID))
            {
                isValid = false;
            }//end if (TextFunctions.AtLeastOneIsNullOrEmpty(_name, _commonName, _ldapDisplayName, _adminDisplayName, _adminDescription, _governsID))

            return isValid;

        }//end public Boolean IsValid()

        #endregion "public Boolean IsValid()"

        #region "BuildDNSchemaConfiguration"

        /// <summary>
        /// BuildDNSchemaConfiguration
        /// </summary>
        /// <param name="domainBaseDN"></param>
        /// <returns>The "dn:" line of the schema class below CN=Schema,CN=Configuration of the given domain</returns>
        public String BuildDNSchemaConfiguration(String domainBaseDN)
        {
            // Needs SchemaClassType to be set. With CN "X" and base "DC=a,DC=b" this returns "dn:
            // CN=X,CN=Schema,CN=Configuration,DC=a,DC=b".
            return "dn: CN=" + this.SchemaClassType.CN + ",CN=Schema,CN=Configuration," + domainBaseDN;
        }//end public String BuildDNSchemaConfiguration(String domainBaseDN)


        #endregion "BuildDNSchemaConfiguration"

        #region "ToXML"
        /// <summary>
        /// Serializes the attribute xml
        /// </summary>
        /// <returns></returns>
        public String ToXML()
        {            
            string xml = SerializationFunctions.SerializeToString(this, typeof(AuxiliaryClassSchema), null, true);
            return xml;
        }//end public String ToXML()

        /// <summary>
        /// Adds the given number of tab characters before the whole string only. With intention 2
        /// the result starts with two tabs, and later lines of the XML are not indented. Zero or a
        /// negative value returns the XML unchanged.
        /// </summary>
        public String ToXML(int intention)
        {
            string xml = this.ToXML();

            if (intention > 0)
            {
               xml = TextFunctions.FillString("\t", intention) + xml;
            }

            return xml;
        }//end public String ToXML(int intention)

        #endregion "ToXML"


    }//end public class AuxiliaryClassSchema
    #endregion "CLASSES/2015_10_13/AuxiliaryClassSchema.cs"

}//END NAMESPACE TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender

namespace TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender
{
    #region CLASSES/2015_10_13/AuxiliaryClassSchemaAttributePair.cs

    /// <summary>
    /// Links one auxiliary class with one attribute for display. Both references must be non-null
    /// before the display properties are read.
    /// </summary>
    public class AuxiliaryClassSchemaAttributePair
    {

        [Browsable(false)]
        public AuxiliaryClassSchema AuxiliaryClassSchema { get; set; }

        [Browsable(false)]
        public AttributeSchema AttributeSchema { get; set; }

        #region "AuxiliaryClassSchemaAttributePair(AuxiliaryClassSchema AuxiliaryClassSchema, AttributeSchema AttributeSchema)"
        public AuxiliaryClassSchemaAttributePair(AuxiliaryClassSchema AuxiliaryClassSchema, AttributeSchema AttributeSchema)
        {            
            this.AuxiliaryClassSchema = AuxiliaryClassSchema;
            this.AttributeSchema = AttributeSchema;
        }//end public AuxiliaryClassSchemaAttributePair(AuxiliaryClassSchema AuxiliaryClassSchema, AttributeSchema AttributeSchema)
        #endregion "AuxiliaryClassSchemaAttributePair(AuxiliaryClassSchema AuxiliaryClassSchema, AttributeSchema AttributeSchema)"


        #region "string AuxiliaryClassName"

        [DisplayName("Auxiliary Class")]
        public string AuxiliaryClassName
        {
            get
            {
                // Throws NullReferenceException if AuxiliaryClassSchema is null.
                return this.AuxiliaryClassSchema.Name;
            }
        }//End string AuxiliaryClassName 

        #endregion "string AuxiliaryClassName"

        #region "string AttributeCommonName"

        [DisplayName("Attribute")]
        public string AttributeCommonName
        {
            get
            {
                // Throws NullReferenceException if AttributeSchema is null.
                return this.AttributeSchema.CommonName;
            }
        }//End string AttributeCommonName 

        #endregion "string AttributeCommonName"


    }//END public class AuxiliaryClassSchemaAttributePair

    #endregion "CLASSES/2015_10_13/AuxiliaryClassSchemaAttributePair.cs"

}//END NAMESPACE TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender

namespace TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender
{
    
    #region CLASSES/2015_10_13/AuxiliaryClassSchemaExtension.cs

    /// <summary>
    /// Holds one auxiliary class and the attributes to add to it, so that both are serialized
    /// together in one XML document.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("AuxiliaryClassSchemaExtension", Namespace = "")]
    public class AuxiliaryClassSchemaExtension
    {
        
        public AuxiliaryClassSchema AuxiliaryClassSchema { get; set; }

        public List<AttributeSchema> AttributeSchemas { get; set; }


        public AuxiliaryClassSchemaExtension()
        {
            AuxiliaryClassSchema = null;
            // The list is created in both constructors so AddAttribute and CompareToAD never find
            // it null.
            AttributeSchemas = new List<AttributeSchema>();

        }//end public AuxiliaryClassSchemaExtension()

        public AuxiliaryClassSchemaExtension(AuxiliaryClassSchema AuxiliaryClassSchema)
        {
            this.AuxiliaryClassSchema = AuxiliaryClassSchema;
            AttributeSchemas = new List<AttributeSchema>();
        }//end public AuxiliaryClassSchemaExtension(AuxiliaryClassSchema AuxiliaryClassSchema)

        public void AddAttribute(AttributeSchema AttributeSchema)
        {            
            // Duplicates and nulls are not rejected, so a null entry would make CompareToAD throw
            // when it sets Exists.
            AttributeSchemas.Add(AttributeSchema);            
        }//end public void AddAttribute(AttributeSchema AttributeSchema)

        #region "[XmlElement("GovernsID")] public String GovernsID"
        /// <summary>
        /// The getter reads from AuxiliaryClassSchema, so serializing with a null
        /// AuxiliaryClassSchema throws NullReferenceException. The setter is empty only so the
        /// XmlSerializer accepts this property; a deserialized value is thrown away.
        /// </summary>
        [XmlElement("GovernsID")]
        public String GovernsID
        {
            get
            {
                return this.AuxiliaryClassSchema.GovernsID;
            }//End Get 

            set
            {
                /**
                 * We use just to create XML ADSchemaClassType4Serialization object
                 */
            }//End Set
        }//end [XmlElement("GovernsID")] public String GovernsID
        #endregion "[XmlElement("GovernsID")] public String GovernsID"

        /// <summary>
        /// Sets Exists on each attribute in AttributeSchemas to show whether the live class already
        /// lists it in mayContain. Attributes in the live class that are not in AttributeSchemas
        /// are ignored.
        /// </summary>
        public void CompareToAD(DirectoryEntry dirEntry)
        {
            // The class is looked up by its GovernsID, so AuxiliaryClassSchema must be set before
            // this call; with a null AuxiliaryClassSchema this line throws NullReferenceException.
            List<string> mayContains = ActiveDirectorySchemaHelpers.GetSchemaClassAttributeValues(dirEntry,
                                                                                                  "mayContain", 
                                                                                                  this.AuxiliaryClassSchema.GovernsID
                                                                                                 );
            
            //Reset
            foreach (AttributeSchema attributeSchema in AttributeSchemas)
            {                
                // Every flag is cleared before comparing, so an attribute dropped from mayContain
                // since the last call goes back to false instead of keeping an old true.
                attributeSchema.Exists = false;
            }

            //Compare
            foreach (String mayContain in mayContains)
            {
                /*********************************************************
                 * The attribute existence is attribute-name sensitive,
                 * not by attribute OID. The user do not care about the OID
                 * but polute XML file with extra nonsense information.
                 * Anyway, in this case if we would like to be strict, we 
                 * must compore both OID and name, because it is in AD 
                 * possible to have same attribute name with different 
                 * OIDs, and in this case we must compare attribute by OID
                 * and assume that one new is defined.
                 ***********************************************************/
                foreach (AttributeSchema attributeSchema in AttributeSchemas)
                {
                    // The LDAP display name is compared first; the common name is tried only when
                    // the LDAP display name is empty or blank. Matching is case-insensitive, so
                    // "employeeID" and "EMPLOYEEID" count as the same attribute.
                    if (mayContain.Equals(attributeSchema.LdapDisplayName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        attributeSchema.Exists = true;
                        // Stop at the first matching attribute, so when two entries share a name
                        // only the first one in the list is marked as existing.
                        break;
                    }
                    else if (
                             (TextFunctions.isEmptyString(attributeSchema.LdapDisplayName, true)) 
                             &&
                             (mayContain.Equals(attributeSchema.CommonName, StringComparison.InvariantCultureIgnoreCase))
                             )
                    {
                        attributeSchema.Exists = true;
                        break;
                    }//end else if (TextFunctions.isEmptyString(attributeSchema.LdapDisplayName, true))

                    /**************************************************
                     * First the LdapDisplayName is compared; only when
                     * the LdapDisplayName is empty the CommonName is 
                     * compared instead.
                     */


                }//end foreach (AttributeSchema attributeSchema in AttributeSchemas)

            }//end foreach (String mayContain in mayContains)
        }//end public void CompareToAD(DirectoryEntry dirEntry)

        #region "ToXML"
        /// <summary>
        /// Serializes the attribute xml
        /// </summary>
        /// <returns></returns>
        public String ToXML()
        {                        
            // Unlike AuxiliaryClassSchema.ToXML, this call passes false as the last argument.
            string xml = SerializationFunctions.SerializeToString(this, typeof(AuxiliaryClassSchemaExtension), null, false); 
            return xml;

        }//end public String ToXML()


        #endregion "ToXML"


    }//end public class AuxiliaryClassSchemaExtension

    #endregion "CLASSES/2015_10_13/AuxiliaryClassSchemaExtension.cs"



}//END NAMESPACE TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender
