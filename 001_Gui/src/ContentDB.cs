/*
 * Reads and writes content documents as JSON files that are looked up by name through a recursive
 * search under BSGOConfig's content path. Reading parses the file and stamps the document's name
 * on it as FileID. Writing serializes an object and overwrites the file found for that name, or
 * creates the file at the root when none is found. A partial update loads the whole document,
 * walks to the parent of the last path key, sets that key and rewrites the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CouchDB;
using Json;

// The editor's content documents: one JSON file per document, named after it, anywhere under the
// folder BSGOConfig names. New documents go to the folder's root unless a folder is given.
public static class ContentDB
{
    private const string Extension = ".json";

    public static string ContentDBPath
    {
        get { return BSGOConfig.ContentDBPath; }
    }

    // The names of the documents matching a file pattern such as "asteroid_*".
    public static string[] GetFiles(string pattern)
    {
        // A missing folder yields an empty list rather than an exception.
        if (!Directory.Exists(ContentDBPath))
        {
            return new string[0];
        }
        // The extension is appended to the pattern, so "asteroid_*" matches asteroid_*.json in any
        // subfolder, and only the base names are returned.
        string[] files = Directory.GetFiles(ContentDBPath, pattern + Extension, SearchOption.AllDirectories);
        for (int i = 0; i < files.Length; i++)
        {
            files[i] = Path.GetFileNameWithoutExtension(files[i]);
        }
        return files;
    }

    public static bool DocumentExists(string name)
    {
        return FindFile(name) != null;
    }

    public static T GetDocument<T>(string name)
    {
        return JsonSerializator.Deserialize<T>(GetDocumentRaw(name));
    }

    public static JsonData GetDocumentRaw(string name)
    {
        string file = FindFile(name);
        if (file == null)
        {
            throw new FileNotFoundException("Content document not found: " + name);
        }
        JsonData document = JsonReader.Parse(File.ReadAllText(file));
        document.FileID = name;
        return document;
    }

    public static JsonData GetDocumentRaw(string name, string path)
    {
        return XPathTraverser.Traverse(GetDocumentRaw(name), path);
    }

    public static void CreateDocument(object document, string name)
    {
        CreateDocument(document, name, ContentDBPath);
    }

    public static void CreateDocument(object document, string name, string folder)
    {
        // CreateDirectory does nothing when the folder already exists, and an existing file of the
        // same name is overwritten.
        Directory.CreateDirectory(folder);
        Write(Path.Combine(folder, name + Extension), JsonSerializator.Serialize(document));
    }

    // Writes the whole document, in place when it exists.
    public static void ReplaceDocument(object document, string name)
    {
        UpdateDocumentRaw(name, JsonSerializator.Serialize(document));
    }

    // Puts value at the slash path of the document; "/" replaces the whole document.
    public static void UpdateDocument(string name, string path, object value)
    {
        UpdateDocumentJson(name, path, JsonSerializator.Serialize(value));
    }

    public static void UpdateDocumentJson(string name, string path, JsonData value)
    {
        string[] keys = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        if (keys.Length == 0)
        {
            UpdateDocumentRaw(name, value);
            return;
        }
        JsonData document = GetDocumentRaw(name);
        // Walks every key except the last; for "/a/b/c" it walks a, then b, and sets c on that
        // object.
        JsonData parent = XPathTraverser.Traverse(document, new Queue<string>(new ArraySegment<string>(keys, 0, keys.Length - 1)));
        parent.Object[keys[keys.Length - 1]] = value;
        UpdateDocumentRaw(name, document);
    }

    public static void UpdateDocumentRaw(string name, JsonData document)
    {
        // A name that has no file yet is written at the folder's root.
        Write(FindFile(name) ?? Path.Combine(ContentDBPath, name + Extension), document);
    }

    private static string FindFile(string name)
    {
        if (!Directory.Exists(ContentDBPath))
        {
            return null;
        }
        // If several folders hold a file of this name, the first one that GetFiles returns is
        // used.
        string[] files = Directory.GetFiles(ContentDBPath, name + Extension, SearchOption.AllDirectories);
        return files.Length > 0 ? files[0] : null;
    }

    private static void Write(string file, JsonData document)
    {
        File.WriteAllText(file, document.ToJsonString(string.Empty));
    }
}
