/*
 * Lists three load choices: the newest file, the last file or a selected one.
 */
using Aldetix.Hoi3.Art.Gui;

namespace Aldetix.Hoi3.Art.Gui
{
    public enum LoadOption { NewestFile, LastFile, SelectedFile }
}
