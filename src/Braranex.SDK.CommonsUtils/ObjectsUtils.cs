using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
namespace Braranex.SDK.CommonsUtils
{
	/// <summary>
	/// Classe di utilità generali per la gestione degli oggetti
	/// </summary>
	public static class ObjectsUtils
	{
		/// <summary>
		/// Clona un oggetto eseguendone la serializzazione in memoria e la successiva deserializzazione
		/// nel nuovo tipo
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="sourceObj"></param>
		/// <returns></returns>
		public static T CloneObject<T>(T sourceObj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				BinaryFormatter b = new BinaryFormatter();
				b.Serialize(ms, sourceObj);
				ms.Seek(0, SeekOrigin.Begin);
				return (T)b.Deserialize(ms);
			}
		}

		/// <summary>
		/// Copia tutti i membri pubblici che hanno lo stesso nome e stesso tipo di ritorno in due oggetti distinti
		/// </summary>
		/// <param name="masterObject"></param>
		/// <param name="slaveObject"></param>
		public static void CopyMembersTo(object masterObject, object slaveObject, bool copyProperties, bool copyFields)
		{
			//definisco il tipo dell'oggetto di origine
			Type sourceType = masterObject.GetType();

			//definisco il tipo dell'oggetto di destinazione
			Type destinationType = slaveObject.GetType();

			//copio tutti i membri PUBBLICI uguali -----------------
			if (copyProperties)
			{
				//esamino ciascuna proprietà
				foreach (PropertyInfo sourceProp in sourceType.GetProperties())
				{
					//controllo se la propietà è leggibile
					if (sourceProp.CanRead && sourceProp.GetIndexParameters().Length == 0)
					{
						//esamino la stessa proprietà sull'altro oggetto
						foreach (PropertyInfo slaveProp in destinationType.GetProperties())
						{
							//controllo se la proprietà è scrivibile
							//gli oggetti hanno la stessa proprietà
							//sono dello stesso esatto tipo
							if (slaveProp.CanWrite && sourceProp.Name == slaveProp.Name && sourceProp.PropertyType == slaveProp.PropertyType)
							{
								object sourceVal = sourceProp.GetValue(masterObject, null);
								slaveProp.SetValue(slaveObject, sourceVal, null);
							}
						}
					}
				}
			}

			//copio tutti i campi
			if (copyFields)
			{
				foreach (FieldInfo sourceField in sourceType.GetFields())
				{
					foreach (FieldInfo slaveField in destinationType.GetFields())
					{
						if (sourceField.Name == slaveField.Name && sourceField.FieldType == slaveField.FieldType)
						{
							object val = sourceField.GetValue(masterObject);
							slaveField.SetValue(slaveObject, val);
						}
					}
				}
			}
		}

		/// <summary>
		/// Copia le proprietà e i campi di un oggetto su uno di tipo identico
		/// </summary>
		/// <param name="masterObject"></param>
		/// <param name="slaveObject"></param>
		/// <param name="settings"></param>
		public static void CopyMembersOfSameTypeTo(object masterObject, object slaveObject, CopyMembersSettingsInfo settings)
		{
			if (slaveObject == null)
			{
				throw new ArgumentNullException("Destination cannot be null.");
			}

			copyMembersOfSameTypeRecoursively(masterObject, slaveObject, settings, 0);
		}

		private static void copyMembersRecoursivelyOld(object masterObject, object slaveObject, Type matchType, bool copyProperties, bool copyFields)
		{
			Type sourceType = masterObject.GetType();
			Type destinationType = slaveObject.GetType();

			if (matchType != null)
			{
				if ((sourceType != matchType) && !(matchType.IsAssignableFrom(sourceType)))
				{
					throw new ArgumentException("Source object and destination object are not compatible");
				}
				else if ((destinationType != matchType) && !(matchType.IsAssignableFrom(destinationType)))
				{
					throw new ArgumentException("Source object and destination object are not compatible");
				}
			}

			if (copyProperties)
			{
				//esamino ciascuna proprietà
				foreach (PropertyInfo slaveProp in matchType.GetProperties())
				{
					//controllo se la propietà è scrivibile
					if (slaveProp.CanWrite && slaveProp.GetIndexParameters().Length == 0)
					{
						//esamino la stessa proprietà sul tipo di sorgente identico al tipo di destinazione
						foreach (PropertyInfo masterProp in matchType.GetProperties())
						{
							//controllo se la proprietà è leggibile
							//controllo se le proprietà hanno lo stesso tipo di ritorno e lo stesso nome
							if ((masterProp.CanRead) && (masterProp.Name == slaveProp.Name) && (masterProp.PropertyType == slaveProp.PropertyType))
							{
								slaveProp.SetValue(slaveObject, masterProp.GetValue(masterObject, null), null);
							}
						}
					}
				}
			}

			if (copyFields)
			{
				foreach (FieldInfo slaveField in matchType.GetFields())
				{
					foreach (FieldInfo masterField in matchType.GetFields())
					{
						if ((masterField.Name == slaveField.Name) && (masterField.FieldType == slaveField.FieldType))
						{
							slaveField.SetValue(slaveObject, masterField.GetValue(masterObject));
						}
					}
				}
			}
		}

		private static void copyMembersOfSameTypeRecoursively(object masterObject, object slaveObject, CopyMembersSettingsInfo settings, int currentDeep)
		{
			Type t1 = masterObject.GetType();
			Type t2 = slaveObject.GetType();

			if (t1 != t2)
			{
				throw new ArgumentException("Source object and destination must be the same type");
			}

			try
			{
				if (settings.MaxRecoursionDeep > 0)
				{
					if (currentDeep >= settings.MaxRecoursionDeep)
					{
						return;
					}
				}

				Type matchType = masterObject.GetType();

				// PROPERTIES =============
				if (settings.CopyProperties)
				{
					foreach (PropertyInfo slaveProp in matchType.GetProperties())
					{
						if (slaveProp.CanRead && slaveProp.GetIndexParameters().Length == 0)
						{
							object v1 = slaveProp.GetValue(masterObject, null);
							object v2 = slaveProp.GetValue(slaveObject, null);

							//non copio i membri con valore nullo
							if ((settings.NotOverwriteMembersWhenSourceMemberIsNull) && (v1 == null))
							{
								continue;
							}

							//non copio i membri con destinazione nulla
							if ((settings.NotOverwriteMemberWhenDestinationMemberIsNull) && (v2 == null))
							{
								continue;
							}

							//controllo se il tipo e' copiabile di per se
							if (typeIsDirectlyCopiable(slaveProp.PropertyType, settings.TypesToConsiderAsValue))
							{
								//se è copiabile di per se' e c'e' un metodo di scrittura nella proprieta' lo scrivo direttamente nell'oggetto slave
								if (slaveProp.CanWrite)
								{
									slaveProp.SetValue(slaveObject, v1, null);
								}
								continue;
							}
							else
							{
								//se la sorgente e' nulla la destinazione diventa nulla
								if (v1 == null)
								{
									if (slaveProp.CanWrite)
									{
										slaveProp.SetValue(slaveObject, null, null);
									}
									continue;
								}

								//se non e' copiabile di per se la ricopio ricorsivamente
								if (typeof(ICloneable).IsAssignableFrom(slaveProp.PropertyType))
								{
									if (slaveProp.CanWrite)
									{
										slaveProp.SetValue(slaveObject, ((ICloneable)(v1)).Clone(), null);

										//...ed esco
										continue;
									}
								}
								else
								{
									if (v2 == null)
									{
										//se l'oggetto della proprieta' destinazione e' null ma la proprieta' è scrivibile ci creo un'istanza
										if (slaveProp.CanWrite)
										{
											//istanzio un nuovo oggetto del tipo della proprieta'
											slaveProp.SetValue(slaveObject, Activator.CreateInstance(slaveProp.PropertyType), null);

											//lo incarico al contenitore
											v2 = slaveProp.GetValue(slaveObject, null);
										}
									}
								}

								//ricorsione (se la destinazione e' rimasta nulla non c'e' dove copiare)
								if (v2 != null)
								{
									copyMembersOfSameTypeRecoursively(v1, v2, settings, currentDeep + 1);
								}
							}
						}
					}
				}

				// FIELDS =============
				if (settings.CopyFields)
				{
					foreach (FieldInfo slaveField in matchType.GetFields())
					{
						object v1 = slaveField.GetValue(masterObject);
						object v2 = slaveField.GetValue(slaveObject);

						//non copio i membri con valore nullo
						if ((settings.NotOverwriteMembersWhenSourceMemberIsNull) && (v1 == null))
						{
							continue;
						}

						//non copio i membri con destinazione nulla
						if ((settings.NotOverwriteMemberWhenDestinationMemberIsNull) && (v2 == null))
						{
							continue;
						}

						//controllo se il tipo e' copiabile di per se
						if (typeIsDirectlyCopiable(slaveField.FieldType, settings.TypesToConsiderAsValue))
						{
							//se è copiabile di per se' lo scrivo direttamente nell'oggetto slave
							slaveField.SetValue(slaveObject, v1);
							continue;
						}
						else
						{
							//se la sorgente e' nulla la destinazione diventa nulla
							if (v1 == null)
							{
								slaveField.SetValue(slaveObject, null);
								continue;
							}

							//se non e' copiabile di per se la ricopio ricorsivamente
							if (v2 == null)
							{
								//se l'oggetto del campo destinazione e' null ci creo un'istanza

								//istanzio un nuovo oggetto del tipo del campo
								slaveField.SetValue(slaveObject, Activator.CreateInstance(slaveField.FieldType));

								//lo incarico al contenitore
								v2 = slaveField.GetValue(slaveObject);
							}

							//ricorsione
							copyMembersOfSameTypeRecoursively(v1, v2, settings, currentDeep + 1);
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Indica se il tipo è un <see cref="Nullable{T}"/> chiuso
		/// </summary>
		public static bool IsNullable(this Type t)
		{
			return t.IsGenericType && !t.IsGenericTypeDefinition && t.GetGenericTypeDefinition() == typeof(Nullable<>);
		}

		private static bool typeIsDirectlyCopiable(Type t, Type[] customCopiableTypes)
		{
			//controllo se il tipo è nullabile e controllo se il tipo base in nullable è copiabile direttamente....
			if (t.IsNullable())
			{
				Type nullableBaseType = Nullable.GetUnderlyingType(t);
				if (nullableBaseType.IsValueType || (nullableBaseType == typeof(string)))
				{
					return true;
				}
			}

			if (t.IsValueType || (t == typeof(string)))
			{
				return true;
			}

			//modifica che aggiunge la possibilita' di considerare alcuni tipi come tipi copiabili direttamente
			if (customCopiableTypes != null)
			{
				if (customCopiableTypes.Length > 0)
				{
					foreach (Type customCopiableType in customCopiableTypes)
					{
						if (t.GetInterfaces().Contains(customCopiableType))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Copia tutti i membri pubblici che hanno lo stesso nome e stesso tipo di ritorno in due oggetti distinti
		/// </summary>
		/// <param name="sourceObj"></param>
		/// <param name="destinationObj"></param>
		/// <param name="matchType">Il tipo di destinazione e origine</param>
		private static void CopyMembersOld(object sourceObj, object destinationObj, Type matchType)
		{
			CopyMembersOld(sourceObj, destinationObj, matchType, true, true);
		}

		/// <summary>
		/// Copia le proprietà e i campi di un oggetto su uno di tipo identico oppure differente
		/// </summary>
		/// <param name="sourceObj"></param>
		/// <param name="destinationObj"></param>
		/// <param name="matchType"></param>
		/// <param name="copyProperties"></param>
		/// <param name="copyFields"></param>
		private static void CopyMembersOld(object sourceObj, object destinationObj, Type matchType, bool copyProperties, bool copyFields)
		{
			if (sourceObj == null)
			{
				throw new ArgumentNullException("Destination cannot be null.");
			}

			if (destinationObj == null)
			{
				throw new ArgumentNullException("Destination cannot be null.");
			}

			Type sourceType = sourceObj.GetType();
			Type destinationType = destinationObj.GetType();

			copyMembersRecoursivelyOld(sourceObj, destinationObj, matchType, copyProperties, copyFields);
		}

		/// <summary>
		/// Se il valore passato sottoforma di object è un vbNull (tipo database) allora ritorna quello preimpostato defaultValue
		/// </summary>
		/// <param name="v"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static object NotDbNull(object v, object defaultValue)
		{
			if ((v != null && (v != DBNull.Value)))
			{
				return v;
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Serializza un oggetto e ne ritorna il codice xml
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string ConvertToXML(object obj)
		{
			return ConvertToXML(obj, false, false, Encoding.UTF8, false);
		}

		/// <summary>
		/// Serializza un oggetto e ne ritorna il codice xml
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string ConvertToXML(object obj, bool omitXmlDeclaration)
		{
			return ConvertToXML(obj, omitXmlDeclaration, false, Encoding.UTF8, false);
		}

		/// <summary>
		/// Serializza un oggetto e ne ritorna il codice xml
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string ConvertToXML(object obj, bool omitXmlDeclaration, bool omitRootAttributes)
		{
			return ConvertToXML(obj, omitXmlDeclaration, omitRootAttributes, Encoding.UTF8, false);
		}

		/// <summary>
		/// Serializza un oggetto e ne ritorna il codice xml
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string ConvertToXML(object obj, bool omitXmlDeclaration, Encoding textEncoding)
		{
			return ConvertToXML(obj, omitXmlDeclaration, false, textEncoding, false);
		}

		/// <summary>
		/// Serializza un oggetto e ne ritorna il codice xml
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string ConvertToXML(object obj, bool omitXmlDeclaration, bool omitRootAttributes, Encoding textEncoding)
		{
			return ConvertToXML(obj, omitXmlDeclaration, omitRootAttributes, textEncoding, false);
		}

		/// <summary>
		/// Serializza un oggetto e ne ritorna il codice xml
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string ConvertToXML(object obj, bool omitXmlDeclaration, bool omitRootAttributes, Encoding textEncoding, bool raiseExceptions)
		{
			try
			{
				if (obj == null) return string.Empty;

				if (textEncoding == null)
				{
					textEncoding = Encoding.UTF8; //se non viene fornita la codifica la imposto a UTF8
				}

				XmlWriterSettings settings = new XmlWriterSettings();
				settings.IndentChars = "\t";
				settings.Indent = true;
				settings.Encoding = textEncoding;
				settings.OmitXmlDeclaration = omitXmlDeclaration;

				XmlSerializerNamespaces serializerNamespaces = new XmlSerializerNamespaces();

				if (omitRootAttributes)
				{
					serializerNamespaces.Add("", "");
				}


				string returnValue = string.Empty;

				using (MemoryStream ms = new MemoryStream())
				{
					using (StreamWriter streamWriter = new StreamWriter(ms, textEncoding))
					{
						using (XmlWriter xmlWriter = XmlWriter.Create(streamWriter, settings))
						{
							XmlSerializer serializer = new XmlSerializer(obj.GetType());
							serializer.Serialize(xmlWriter, obj, serializerNamespaces);

							ms.Position = 0;

							using (StreamReader sr = new StreamReader(ms, textEncoding))
							{
								returnValue = sr.ReadToEnd();
							}
						}
					}
				}

				return returnValue;
			}
			catch (Exception ex)
			{
				if (raiseExceptions)
				{
					throw ex;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Desede un oggetto da una stringa di xml
		/// </summary>
		/// <param name="xml"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public static object GetInstanceFromXML(string xml, Type type)
		{
			if (string.IsNullOrEmpty(xml))
			{
				return null;
			}
			else
			{
				XmlSerializer serializer = new XmlSerializer(type);
				using (StringReader sr = new StringReader(xml))
				{
					using (XmlTextReader tr = new XmlTextReader(sr))
					{
						tr.XmlResolver = null;
						return serializer.Deserialize(tr);
					}
				}
			}
		}

		/// <summary>
		/// Desede un oggetto da una stringa di xml
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public static T GetInstanceFromXML<T>(string xml)
		{
			if (string.IsNullOrEmpty(xml))
			{
				return default(T);
			}
			else
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				using (StringReader sr = new StringReader(xml))
				{
					using (XmlTextReader tr = new XmlTextReader(sr))
					{
						tr.XmlResolver = null;
						return (T)serializer.Deserialize(tr);
					}
				}
			}
		}

		public static void LoadInstanceFromXML<T>(string xml, ref T objectToLoad)
		{
			if (xml == null || xml.Trim().Length == 0)
			{
				throw new ArgumentException("xml source cannot be null or empty");
			}

			if (objectToLoad == null)
			{
				throw new ArgumentException("objectToLoad cannot be nothing");
			}

			T loadedObject = GetInstanceFromXML<T>(xml);
			if (objectToLoad != null)
			{
				CopyMembersOld(loadedObject, objectToLoad, typeof(T), true, false);
			}
		}
	}
}
