/*
 * Abstract base for a saved run's settings (id, description, error limit, export flags and folder
 * location). Each property setter that changes a value stamps LastModified with the current time.
 * XmlRoot and the two XmlInclude attributes let XmlSerializer write and read the TestData and
 * SuiteRunData subclasses under one TestData root element. Location and both export flags are
 * marked XmlIgnore, so after a round trip through XML they come back as null and false.
 */
using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.Data;

[XmlRoot("TestData")]
[XmlInclude(typeof(TestData))]
[XmlInclude(typeof(SuiteRunData))]
public abstract class RunData
{
    /// <summary>
    /// Defaults to "0" when a constructor does not set it.
    /// </summary>
    private string id = "0";

    private string description = string.Empty;

    /// <summary>
    /// Stays DateTime.MinValue after construction unless a constructor passes true for
    /// exportSpreadsheet, which goes through the property setter and so calls Modified.
    /// </summary>
    private DateTime lastModified;

    private int maxerrors;

    private bool exportAllErrors;

    private bool exportSpreadsheet;

    private string location;

    [XmlIgnore]
    public string Location
    {
        get
        {
            return location;
        }
        set
        {
            // Setters compare before assigning, so writing the same value back does not move
            // LastModified.
            if (location != value)
            {
                location = value;
                Modified();
            }
        }
    }

    public string Id
    {
        get
        {
            return id;
        }
        set
        {
            if (id != value)
            {
                id = value;
                Modified();
            }
        }
    }

    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            if (description != value)
            {
                description = value;
                Modified();
            }
        }
    }

    public DateTime LastModified
    {
        get
        {
            return lastModified;
        }
        // Unlike the other setters this one assigns directly and does not call Modified, so a
        // timestamp read back from XML is kept as given.
        set
        {
            lastModified = value;
        }
    }

    protected RunData()
    {
    }

    protected RunData(string id, string description, string location)
    {
        this.id = id;
        this.description = description;
        this.location = location;
    }

    protected RunData(string name, string location)
    {
        id = name;
        this.location = location;
    }

    protected RunData(string id, string description, int maxerrors, bool exportAllErrors, bool exportSpreadsheet, string location)
    {
        this.id = id;
        this.description = description;
        this.maxerrors = maxerrors;
        this.exportAllErrors = exportAllErrors;
        // Goes through the property rather than the field, so passing true differs from the false
        // default and also stamps LastModified.
        ExportSpreadsheet = exportSpreadsheet;
        this.location = location;
    }

    protected RunData(string name, int maxerrors, bool exportAllErrors, bool exportSpreadsheet, string location)
    {
        id = name;
        this.maxerrors = maxerrors;
        this.exportAllErrors = exportAllErrors;
        ExportSpreadsheet = exportSpreadsheet;
        this.location = location;
        
        // Deletes any AllErrors.csv left in the location's CSV subfolder; for example, location
        // "runs\a" gives "runs\a\CSV\AllErrors.csv". Path.Combine throws if location is null, and
        // only this constructor does the delete.
        var exportPath = Path.Combine(Path.Combine(location, "CSV"), "AllErrors.csv");

        if (File.Exists(exportPath))
        {
            File.Delete(exportPath);
        }
    }

    /// <summary>
    /// Equality and hash use only Id within one type, so two instances still at the default "0"
    /// are equal; a suite never equals one of its tests, which the XML writer would take for a
    /// circular reference.
    /// </summary>
    public override bool Equals(object obj)
    {
        bool result = false;
        if (obj is RunData && obj.GetType() == GetType())
        {
            RunData runData = obj as RunData;
            if (id == runData.id)
            {
                result = true;
            }
        }
        return result;
    }

    public override int GetHashCode()
    {
        return id.GetHashCode();
    }

    /// <summary>
    /// Public, so callers can mark changes made outside these setters; the stamp uses local time
    /// from DateTime.Now.
    /// </summary>
    public void Modified()
    {
        lastModified = DateTime.Now;
    }

    public int MaxErrors
    {
        get
        {
            return maxerrors;
        }
        set
        {
            if (maxerrors != value)
            {
                maxerrors = value;
                Modified();
            }
        }
    }

    [XmlIgnore]
    public bool ExportAllErrors
    {
        get
        {
            return exportAllErrors;
        }
        set
        {
            if (exportAllErrors != value)
            {
                exportAllErrors = value;
                Modified();
            }
        }
    }

    [XmlIgnore]
    public bool ExportSpreadsheet
    {
        get
        {
            return exportSpreadsheet;
        }
        set
        {
            if (exportSpreadsheet != value)
            {
                exportSpreadsheet = value;
                Modified();
            }
        }
    }
}
