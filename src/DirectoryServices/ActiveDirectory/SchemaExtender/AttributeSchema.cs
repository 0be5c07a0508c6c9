/*
 * Describes one Active Directory schema attribute: its names, OID, syntax and the flags for
 * indexing and partial replication. An instance can be built empty, from explicit names, or from
 * an existing ActiveDirectorySchemaProperty. Each public setter raises PropertyChanged with its
 * own property name so that bound views refresh. XML serialization writes the descriptive fields
 * and the two flags; Exists, IsDefunct, Create and Index are XmlIgnore and take their defaults
 * when read back. Clone copies all backing members, while IsValid checks only the text fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Xml;
using System.Xml.Serialization;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using TorveTia.ValraDex.XML.Serialization;

namespace TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender
{
    //http://msdn.microsoft.com/en-us/library/windows/desktop/ms680018.aspx
    [Serializable]
    [XmlRoot("AttributeSchema", Namespace = "")]
    public class AttributeSchema : INotifyPropertyChanged
    {
        /// <summary>
        /// The backing members are private auto-properties rather than plain fields; only the
        /// public properties below raise change notifications.
        /// </summary>
        private String _name { get; set; }

        //http://msdn.microsoft.com/en-us/library/windows/desktop/ms680018.aspx
        //Common-Name
        private String _commonName { get; set; }

        //http://msdn.microsoft.com/en-us/library/windows/desktop/ms681785.aspx
        //LDAP-Display-Name
        private String _ldapDisplayName { get; set; }

        //http://msdn.microsoft.com/en-us/library/windows/desktop/ms678987.aspx
        //Admin-Display-Name
        private String _adminDisplayName { get; set; }

        //http://msdn.microsoft.com/en-us/library/windows/desktop/ms672052.aspx
        //Admin-Description
        private String _adminDescription { get; set; }

        /// <summary>
        /// The attribute's OID, taken from SchemaProperty.Oid when the instance is built from the
        /// directory.
        /// </summary>
        private String _attributeID { get; set; }

        /// <summary>
        /// Position assigned by the caller; it is not serialized, so it resets to 0 after reading
        /// from XML.
        /// </summary>
        private int _index { get; set; }

        /// <summary>
        /// _exists, _isDefunct and _create are working state and are not written to XML; when built
        /// from a directory property, _exists is the inverse of _isDefunct.
        /// </summary>
        private bool _exists { get; set; }
        private bool _isDefunct { get; set; }
        private bool _create { get; set; }
        private AttributeSyntax _attributeSyntax { get; set; }
        /// <summary>
        /// Set to USER by the parameterless and name-based constructors, but no public property
        /// exposes it, so it is not serialized; only Clone carries it over.
        /// </summary>
        private SchemaClassTypes _schemaClassType { get; set; }
        /// <summary>
        /// Written to XML as SearchFlags and IsMemberOfPartialAttributeSet through IndexThis and
        /// ReplicateThis.
        /// </summary>
        private bool _indexThis { get; set; }
        private bool _replicateThis { get; set; }


        /// <summary>
        /// Every text field starts as an empty string. XmlSerializer also creates instances through
        /// this constructor, so fields absent from the XML keep these defaults.
        /// </summary>
        public AttributeSchema()
        {
            _index = 0;
            _name = "";
            _commonName = "";
            _ldapDisplayName = "";
            _adminDisplayName = "";
            _adminDescription = "";
            _attributeID = "";
            _attributeSyntax = AttributeSyntax.UNICODE;
            _schemaClassType = SchemaClassTypes.USER;
            _indexThis = false;
            _replicateThis = false;
        }

        /// <summary>
        /// AdminDisplayName is copied from CommonName, and both flags stay false.
        /// </summary>
        public AttributeSchema(String Name, String CommonName, String LdapDisplayName, String AdminDescription, String AttributeID)
        {
            _index = 0;
            _name = Name;
            _commonName = CommonName;
            _ldapDisplayName = LdapDisplayName;
            _adminDisplayName = CommonName;
            _adminDescription = AdminDescription;
            _attributeID = AttributeID;
            _attributeSyntax = AttributeSyntax.UNICODE;
            _schemaClassType = SchemaClassTypes.USER;
        }

        /// <summary>
        /// LdapDisplayName is the property's Name, its LDAP display name. _schemaClassType keeps
        /// its default enum value.
        /// </summary>
        public AttributeSchema(ActiveDirectorySchemaProperty SchemaProperty)
        {
            _index = 0;
            _name = SchemaProperty.Name;
            _commonName = SchemaProperty.CommonName;
            _ldapDisplayName = SchemaProperty.Name;
            _adminDisplayName = SchemaProperty.CommonName;
            _adminDescription = SchemaProperty.Description;
            _attributeID = SchemaProperty.Oid;
            // The directory's syntax value is converted through
            // AttributeSyntax.FromActiveDirectorySyntax.
            _attributeSyntax = AttributeSyntax.FromActiveDirectorySyntax(SchemaProperty.Syntax);
            _exists = !SchemaProperty.IsDefunct;
            _isDefunct = SchemaProperty.IsDefunct;
            _create = false;
            // IsIndexed feeds IndexThis and IsInGlobalCatalog feeds ReplicateThis.
            _indexThis = SchemaProperty.IsIndexed;
            _replicateThis = SchemaProperty.IsInGlobalCatalog;

        }

        /// <summary>
        /// CommonName and AdminDisplayName both take the AdminDisplayName argument, and
        /// LdapDisplayName is left null.
        /// </summary>
        [Obsolete("Only for M.ID Extender")]
        public AttributeSchema(int Index, String Name, String AdminDisplayName, String AttributeID, String Description, Boolean Exists, Boolean IsDefunct, Boolean Create)
        {
            _index = Index;
            _name = Name;
            _commonName = AdminDisplayName;
            _adminDisplayName = AdminDisplayName;
            _adminDescription = Description;
            _attributeID = AttributeID;
            _attributeSyntax = AttributeSyntax.UNICODE;
            _schemaClassType = SchemaClassTypes.USER;
            _exists = Exists;
            _isDefunct = IsDefunct;
            _create = Create;
        }

        /// <summary>
        /// Each setter stores the value and then raises PropertyChanged with the property's own
        /// name; the other properties follow the same pattern.
        /// </summary>
        [DisplayName("Name")]
        [XmlElement("Name")]
        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        [XmlElement("CommonName")]
        [DisplayName("CommonName")]
        public String CommonName
        {
            get
            {
                return _commonName;
            }
            set
            {
                _commonName = value;
                NotifyPropertyChanged("CommonName");
            }
        }

        [XmlElement("LdapDisplayName")]
        [DisplayName("LdapDisplayName")]
        public String LdapDisplayName
        {
            get
            {
                return _ldapDisplayName;
            }
            set
            {
                _ldapDisplayName = value;
                NotifyPropertyChanged("LdapDisplayName");
            }
        }

        [XmlElement("AdminDisplayName")]
        [DisplayName("AdminDisplayName")]
        public String AdminDisplayName
        {
            get
            {
                return _adminDisplayName;
            }
            set
            {
                _adminDisplayName = value;
                NotifyPropertyChanged("AdminDisplayName");
            }
        }

        [DisplayName("AdminDescription")]
        [XmlElement("AdminDescription")]
        public String AdminDescription
        {
            get
            {
                return _adminDescription;
            }
            set
            {
                _adminDescription = value;
                NotifyPropertyChanged("AdminDescription");
            }
        }

        [DisplayName("AttributeID")]
        [XmlElement("AttributeID")]
        public String AttributeID
        {
            get
            {
                return _attributeID;
            }
            set
            {
                _attributeID = value;
                NotifyPropertyChanged("AttributeID");
            }
        }

        /// <summary>
        /// The syntax travels in XML in string form: the getter returns _attributeSyntax.Syntax and
        /// the setter parses with AttributeSyntax.FromString. Only "AttributeSyntaxString" is
        /// raised here, not "AttributeSyntax".
        /// </summary>
        [DisplayName("AttributeSyntaxString")]
        [XmlElement("AttributeSyntaxString")]
        public String AttributeSyntaxString
        {
            get
            {
                return _attributeSyntax.Syntax;
            }
            set
            {
                _attributeSyntax = AttributeSyntax.FromString(value);
                NotifyPropertyChanged("AttributeSyntaxString");
            }
        }

        /// <summary>
        /// Hidden from property grids and from XML; AttributeSyntaxString carries the same value in
        /// both places.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public AttributeSyntax AttributeSyntax
        {
            get
            {
                return _attributeSyntax;
            }
            set
            {
                _attributeSyntax = value;
                NotifyPropertyChanged("AttributeSyntax");
            }
        }

        /// <summary>
        /// Exists, IsDefunct, Create and Index appear in property grids but are skipped by XML
        /// serialization.
        /// </summary>
        [DisplayName("Exists")]
        [XmlIgnore]
        public Boolean Exists
        {
            get
            {
                return _exists;
            }

            set
            {
                _exists = value;
                NotifyPropertyChanged("Exists");
            }
        }

        [DisplayName("Is Defunct")]
        [XmlIgnore]
        public Boolean IsDefunct
        {
            get
            {
                return _isDefunct;
            }

            set
            {
                _isDefunct = value;
                NotifyPropertyChanged("IsDefunct");
            }
        }

        [XmlIgnore]
        [DisplayName("Create")]
        public Boolean Create
        {
            get
            {
                return _create;
            }

            set
            {
                _create = value;
                NotifyPropertyChanged("Create");
            }
        }

        [XmlIgnore]
        [DisplayName("Index")]
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                NotifyPropertyChanged("Index");
            }
        }

        /// <summary>
        /// Serialized under the element name SearchFlags as a plain Boolean.
        /// </summary>
        [DisplayName("Index this")]
        [XmlElement("SearchFlags")]
        public Boolean IndexThis
        {
            get
            {
                return _indexThis;
            }
            set
            {
                _indexThis = value;
                NotifyPropertyChanged("IndexThis");
            }
        }

        /// <summary>
        /// Serialized as IsMemberOfPartialAttributeSet; when built from a directory property, it
        /// mirrors IsInGlobalCatalog.
        /// </summary>
        [DisplayName("Replicate this")]
        [XmlElement("IsMemberOfPartialAttributeSet")]
        public Boolean ReplicateThis
        {
            get
            {
                return _replicateThis;
            }
            set
            {
                _replicateThis = value;
                NotifyPropertyChanged("ReplicateThis");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check skips raising the event when nothing is subscribed.
        /// </summary>
        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Passes the six text fields to TextFunctions.AtLeastOneIsNullOrEmpty and returns false if
        /// it reports any of them; syntax, flags and index are not checked.
        /// </summary>
        public Boolean IsValid()
        {
            Boolean result = true;
            if (TorveTia.ValraDex.Text.TextFunctions.AtLeastOneIsNullOrEmpty(new String[] { _name, _commonName, _ldapDisplayName, _adminDisplayName, _adminDescription, _attributeID }))
            {
                result = false;
            }
            return result;
        }

        public override string ToString()
        {
            // Name and AttributeID are joined by a single space.
            return Name + " " + AttributeID;
        }

        public AttributeSchema Clone()
        {
            // Starts from the parameterless constructor and overwrites every backing member. The
            // AttributeSyntax value is carried over as it stands, and PropertyChanged subscribers
            // are not copied.
            AttributeSchema result = new AttributeSchema()
            {
                _name = this._name,
                _commonName = this._commonName,
                _ldapDisplayName = this._ldapDisplayName,
                _adminDisplayName = this._adminDisplayName,
                _adminDescription = this._adminDescription,
                _attributeID = this._attributeID,
                _index = this._index,
                _exists = this._exists,
                _isDefunct = this._isDefunct,
                _create = this._create,
                _attributeSyntax = this._attributeSyntax,
                _schemaClassType = this._schemaClassType,
                _indexThis = this._indexThis,
                _replicateThis = this._replicateThis
            };
            return result;
        }

        public static List<AttributeSchema> ToAttributeSchemaList(List<ActiveDirectorySchemaProperty> schemaProperties)
        {
            List<AttributeSchema> list = new List<AttributeSchema>();

            // Builds one AttributeSchema per property in input order, each through the
            // SchemaProperty constructor.
            foreach (ActiveDirectorySchemaProperty prop in schemaProperties)
            {
                AttributeSchema aSchema = new AttributeSchema(prop);
                list.Add(aSchema);
            }

            return list;
        }

        public String ToXML(Boolean PrettyPrint)
        {
            // Serializes this instance as an AttributeSchema, so only members without XmlIgnore
            // appear, under the AttributeSchema root with no namespace.
            String result = ValraDex.XML.Serialization.SerializationFunctions.SerializeToString(this, typeof(AttributeSchema),null,true);
            if (PrettyPrint)
            {
                result = ValraDex.XML.XMLFunctions.PrettyPrintXml(result);
            }
            return result;
        }

        public String ToXML(int intention, Boolean PrettyPrint)
        {
            String before = ToXML(PrettyPrint);
            // intention is the number of tabs placed before the XML, and zero or a negative value
            // leaves it unchanged. The tabs go only at the start of the string, so with
            // PrettyPrint only the first line is shifted.
            if (intention > 0)
            {
                before = ValraDex.Text.TextFunctions.FillString("\t", intention) + before;
            }
            return before;
        }
    }
}
