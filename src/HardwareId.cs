/*
 * Builds a machine key by hashing two WMI values joined by a dash: one property read from the
 * first result that has it, and one field taken from the last result of a second query.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;

public static class HardwareId
{
    public static string GetMachineKey()
    {
        // If a query yields nothing, its part is empty but the dash stays in the hashed input.
        return
            CipherUtil.ComputeHash(
            QueryFirstProperty() + "-" +
            QueryLastField());
    }

    /// <summary>
    /// Results that throw while being read are skipped; an empty string comes back if no result has
    /// a non-null property.
    /// </summary>
    private static string QueryFirstProperty()
    {
        using (ManagementObjectSearcher searcher =
            new ManagementObjectSearcher(
                WmiQueryBuilder.Build()))
        using (ManagementObjectCollection results = searcher.Get())
        foreach (System.Management.ManagementObject item in results)
        {
            try
            {
                if (
                    item.GetPropertyValue(
                        ManagementKeys.PropertyName()) !=
                    null)
                {
                    return item[
                        ManagementKeys.PropertyName()]
                        .ToString();
                }
            }
            catch (Exception)
            {
            }
        }

        return
            string.Empty;
    }

    private static string QueryLastField()
    {
        string value = "";
        using (var searcher = new ManagementObjectSearcher(
                 WmiQueries.Query()))
        {
            using (ManagementObjectCollection results = searcher.Get())
            foreach (ManagementBaseObject item in
                                results)
            {

                // Each result overwrites value, so the last one wins; with no results the empty
                // string is returned, and a null field throws NullReferenceException.
                value =
                item[
                    WmiFields.FieldName()].ToString();
            }
        }
        return value;
    }
}
