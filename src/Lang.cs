/*
 * Loads localized strings from an XML file, taking the root's child element named after the
 * language. Each of its children maps its "name" attribute to its text, and getString looks names
 * up, logging and returning an empty string when one is missing.
 */
using System.Xml;
using System.Collections;
using UnityEngine;

public class Lang {

    private Hashtable Strings; // Stores the current language strings

    // Constructor
    public Lang(string path, string language) {
        setLanguage(path, language);
    }

    public void setLanguage(string path, string language) {
        XmlDocument xml = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched.
        xml.XmlResolver = null;
        xml.Load(path);

        Strings = new Hashtable();

        // The indexer returns the root's first child element with this name, or null.
        XmlElement element = xml.DocumentElement[language];
        if (element != null) {
            IEnumerator localEnum = element.GetEnumerator();
            while (localEnum.MoveNext()) {
                // Every child must be an element; a comment or text node fails this cast.
                XmlElement localElement = (XmlElement)localEnum.Current;
                // Hashtable.Add throws on a duplicate name.
                Strings.Add(localElement.GetAttribute("name"), localElement.InnerText);
            }
        } else {
            // The table stays empty here, so every getString call logs an error.
            Debug.LogError("The specified language does not exist: " + language);
        }
    }

    // Returns the specified customized language parameter
    public string getString(string name) {
        if (!Strings.ContainsKey(name)) {
            Debug.LogError("The specified string does not exist: " + name);
            return string.Empty;
        }

        return (string)Strings[name];
    }
}
