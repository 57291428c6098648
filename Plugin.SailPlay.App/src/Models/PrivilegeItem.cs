/*
 * Name and description of one guest privilege, as listed in the SailPlay guest info response.
 */
namespace Plugin.SailPlay.App.Models
{
    /// <summary>
    /// Привилегия гостя
    /// </summary>
    public class PrivilegeItem
    {
        public string Name { get; set; }

        public string Description { get; set; }
    }
}
