/*
 * Image section settings: a layout choice and a caption mode.
 */
using System.ComponentModel;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Content-section for images.")]
    public class ImageLayoutSectionDto
    {
        public EnumStringDto<ImageLayout> ImageLayout { get; set; }

        /// <summary>
        /// The Contracts. prefix is needed because the Caption property hides the enum type inside
        /// this class.
        /// </summary>
        public EnumStringDto<Caption> Caption { get; set; } = Contracts.Caption.None;

    }
}
