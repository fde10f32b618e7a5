/*
 * Data-transfer shape for a whole report, where only the title is required and the other parts,
 * such as header, footer, front page and table of contents, may be left null.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Reports.Contracts;

public class ReportRootDto
{
    /// <summary>
    /// DataAnnotations validation rejects a null Title; default! only silences the nullable
    /// warning.
    /// </summary>
    [Required]
    public LanguageStringDto Title { get; set; } = default!;
    public LanguageStringDto? SubTitle { get; set; }
    public AdditionalProperties? Variables { get; set; }
    public ReportLayoutDto? Layout { get; set; }
    [Obsolete("No support in XSL so far - use DisplayStyleStringDto<TEnum>")]
    public DisplayStyleStringDto? Styles { get; set; }
    public HeaderDto? Header { get; set; }
    public FooterDto? Footer { get; set; }
    public FrontPageDto? FrontPage { get; set; }
    public TableOfContentDto? TableOfContent { get; set; }
    /// <summary>
    /// Only Title carries Required, so annotation validation does not reject a null ContentSection.
    /// </summary>
    public ContentSectionDto ContentSection { get; set; } = null!;
}
