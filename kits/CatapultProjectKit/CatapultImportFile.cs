/*
 * Keeps an import's settings and file lists in a name-keyed value store and writes or reads them
 * as one XML document. Properties go through Get and Set, which key the store by the calling
 * property's name, and Set raises PropertyChanged only when the value differs. Save writes the
 * simple-typed settings as root attributes, then the Files and GeneratedFiles child elements, then
 * the subclass's WriteLists. TryLoad reads them back in the same order, calling ReadLists last,
 * and sets SourceUrl only when every step succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultProjectKit
{
	/// <summary>
	/// An import file: the source files of an import and its settings, saved as XML. Every public
	/// read-write property of a simple type (bool, int, string, enum, IUrl, DateTime) without [XmlIgnore] is a
	/// setting and is saved as an attribute; lists are saved as child elements by WriteLists/ReadLists.
	/// </summary>
	public abstract class CatapultImportFile : IImportFile, INotifyPropertyChanged
	{
		/// <summary>
		/// Backing store for every Get/Set property; a name that was never set reads as default(T).
		/// </summary>
		private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

		/// <summary>Folder under the project-data folder that holds import files.</summary>
		public static string TypeFolder => "Imports";

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Where the file was saved to or loaded from.</summary>
		public IUrl SourceUrl { get; private set; }
		public string LastExceptionString { get; private set; }

		public UrlList Files { get => Get<UrlList>(); set => Set(value); }
		public DateTime LastImport { get => Get<DateTime>(); set => Set(value); }
		/// <summary>The files the last import generated, with their time stamps.</summary>
		public UrlTimeStampList GeneratedFiles { get => Get<UrlTimeStampList>(); set => Set(value); }

		/// <summary>
		/// Both lists start empty so that Save's loops over them have something to enumerate before
		/// any load.
		/// </summary>
		protected CatapultImportFile()
		{
			Files = new UrlList();
			GeneratedFiles = new UrlTimeStampList();
		}

		public void ExecutePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected T Get<T>([CallerMemberName] string name = null)
		{
			// For example, LastImport reads DateTime.MinValue until it is set or loaded.
			return mValues.TryGetValue(name, out object value) ? (T)value : default(T);
		}

		/// <summary>Stores the value and raises PropertyChanged when it changed.</summary>
		protected void Set<T>(T value, [CallerMemberName] string name = null)
		{
			// A first Set always stores and raises, even for null; a later Set of an equal value
			// (for a list, the same reference unless its Equals says otherwise) raises nothing.
			if (mValues.TryGetValue(name, out object old) && Equals(old, value))
			{
				return;
			}
			mValues[name] = value;
			ExecutePropertyChanged(name);
		}

		public void Save(IUrl url)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("CatapultImportFile");
			doc.AppendChild(root);
			foreach (PropertyInfo prop in SettingProperties())
			{
				object value = prop.GetValue(this);
				// RoundtripKind keeps the DateTime's Kind, and bools are written lowercase to suit
				// XmlConvert; a null string or IUrl writes no attribute at all.
				if (value is DateTime time)
				{
					root.SetAttribute(prop.Name, XmlConvert.ToString(time, XmlDateTimeSerializationMode.RoundtripKind));
				}
				else if (value != null)
				{
					root.SetAttribute(prop.Name, value is bool b ? (b ? "true" : "false") : value.ToString());
				}
			}
			XmlElement files = AddChild(root, "Files");
			foreach (Url file in Files)
			{
				AddChild(files, "File").SetAttribute("Url", file.ToString());
			}
			XmlElement generated = AddChild(root, "GeneratedFiles");
			foreach (UrlTimeStamp stamp in GeneratedFiles)
			{
				XmlElement elem = AddChild(generated, "File");
				elem.SetAttribute("Url", stamp.Url.ToString());
				elem.SetAttribute("TimeStamp", XmlConvert.ToString(stamp.TimeStamp, XmlDateTimeSerializationMode.RoundtripKind));
			}
			WriteLists(root);
			// XmlDocument.Save does not create missing folders, so the target folder is made
			// first.
			Directory.CreateDirectory(Path.GetDirectoryName(url.ToFileSystemPath()));
			doc.Save(url.ToFileSystemPath());
			SourceUrl = url;
		}

		/// <summary>Loads a file written by Save. On error returns false and sets LastExceptionString, or throws if asked to.</summary>
		public bool TryLoad(IUrl url, bool throwOnError)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(url.ToFileSystemPath());
				XmlElement root = doc.DocumentElement;
				foreach (PropertyInfo prop in SettingProperties())
				{
					// A missing attribute leaves that property at its current value, so a file
					// without a setting keeps the default.
					if (root.HasAttribute(prop.Name))
					{
						prop.SetValue(this, ParseSetting(prop.PropertyType, root.GetAttribute(prop.Name)));
					}
				}
				// Lists are rebuilt and assigned whole, replacing the current contents, so each
				// raises one PropertyChanged.
				UrlList files = new UrlList();
				foreach (XmlElement elem in root.SelectNodes("Files/File"))
				{
					files.Add(new Url(elem.GetAttribute("Url")));
				}
				Files = files;
				UrlTimeStampList generated = new UrlTimeStampList();
				foreach (XmlElement elem in root.SelectNodes("GeneratedFiles/File"))
				{
					generated.Add(new UrlTimeStamp(new Url(elem.GetAttribute("Url")),
						XmlConvert.ToDateTime(elem.GetAttribute("TimeStamp"), XmlDateTimeSerializationMode.RoundtripKind)));
				}
				GeneratedFiles = generated;
				ReadLists(root);
				SourceUrl = url;
				LastExceptionString = null;
				return true;
			}
			catch (Exception ex) when (!throwOnError)
			{
				LastExceptionString = ex.Message;
				return false;
			}
		}

		protected abstract void WriteLists(XmlElement root);
		protected abstract void ReadLists(XmlElement root);

		protected static XmlElement AddChild(XmlElement parent, string name)
		{
			return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
		}

		private IEnumerable<PropertyInfo> SettingProperties()
		{
			// GetType() includes the subclass's properties; GetSetMethod() returns only a public
			// setter, so SourceUrl and LastExceptionString are left out, and the list properties
			// fail the type test.
			foreach (PropertyInfo prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				Type type = prop.PropertyType;
				if (prop.GetSetMethod() != null && prop.GetIndexParameters().Length == 0 && !prop.IsDefined(typeof(XmlIgnoreAttribute)) && (type == typeof(bool) || type == typeof(int)
					|| type == typeof(string) || type.IsEnum || type == typeof(IUrl) || type == typeof(DateTime)))
				{
					yield return prop;
				}
			}
		}

		private static object ParseSetting(Type type, string text)
		{
			// Lowercasing accepts "True" too; enums parse ignoring case, and IUrl values come back
			// as Url.
			if (type == typeof(bool)) return XmlConvert.ToBoolean(text.ToLowerInvariant());
			if (type == typeof(int)) return XmlConvert.ToInt32(text);
			if (type == typeof(DateTime)) return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
			if (type.IsEnum) return Enum.Parse(type, text, true);
			if (type == typeof(IUrl)) return new Url(text);
			return text;
		}
	}
}
