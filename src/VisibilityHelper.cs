using System;
using UnityEngine;

/// <summary>
/// This class provides simple extension methods for hiding and showing a Unity asset/file or folder name
/// by adding or removing the trailing '~' that makes Unity's project browser ignore it.
/// Please make sure that when hiding an asset/file or folder that you call this method from the Editor only. 
/// This also makes no sense to call this from the build/runtime.
/// </summary>
public static class VisibilityHelper
{
    /// <summary>
    /// Determines whether file or folder path is hidden from the unity editor.
    /// </summary>
    /// <param name="fileNameWithExtension">The input file or folder name with or without the extension</param>
    /// <returns><c>true</c> if hidden, otherwise <c>false</c></returns>
    public static bool IsHidden(this string fileNameWithExtension)
    {
        // Null or empty input counts as hidden, so Hide returns it unchanged.
        if (string.IsNullOrEmpty(fileNameWithExtension))
        {
            Debug.LogError("The file name is null or empty, therefore the path is considered hidden");
            return true;
        }

        // A trailing '~' marks the name as hidden, for example "Art~".
        return fileNameWithExtension.EndsWith("~");
    }

    /// <summary>
    /// Hides the asset/file or folder from the unity editor.
    /// </summary>
    /// <param name="fileNameWithExtension">The file or folder name with extension</param>
    /// <returns>The hidden <paramref name="fileNameWithExtension"/>, else the same string as-is if the file name is null, empty
    /// or is already hidden.</returns>
    public static string Hide(this string fileNameWithExtension)
    {
        // Adds the '~' only once, so calling Hide again gives the same result.
        if (!fileNameWithExtension.IsHidden())
        {
            fileNameWithExtension += "~";
        }

        return fileNameWithExtension;
    }

    /// <summary>
    /// Shows the asset/file or folder back to the unity editor.
    /// </summary>
    /// <param name="fileNameWithExtension">The file or folder name with extension</param>
    /// <returns>The shown <paramref name="fileNameWithExtension"/>, else the same string as-is if the file name is null, empty
    /// or is already shown.</returns>
    public static string Show(this string fileNameWithExtension)
    {
        // The empty check also makes null and empty input come back unchanged, because IsHidden
        // returns true for them.
        if (fileNameWithExtension.IsHidden() && !string.IsNullOrEmpty(fileNameWithExtension))
        {
            // Removes only the last character, so "Art~~" becomes "Art~" and still counts as
            // hidden.
            fileNameWithExtension = fileNameWithExtension.Remove(fileNameWithExtension.Length - 1, 1);
        }

        return fileNameWithExtension;
    }

    /// <summary>
    /// Shows or hides the asset/file or folder.
    /// </summary>
    /// <param name="fileNameWithExtension">The file or folder name with extension</param>
    /// <param name="enable"><c>true</c> to show, <c>false</c> to hide.</param>
    /// <returns>The resulting <paramref name="fileNameWithExtension"/>, else the same string as-is if the file name is null or empty.</returns>
    public static string Toggle(this string fileNameWithExtension, bool enable)
    {
        // Note that enable set to true shows the name and enable set to false hides it.
        if (enable) return fileNameWithExtension.Show();
        return fileNameWithExtension.Hide();
    }
}
