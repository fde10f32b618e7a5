using VO;
using XSharp;
using Xunit;

namespace Galtenix.Tests.ProjectLibrary;

/// <summary>
/// A dynamic-form button element (GUIElementButton) with a pointer owner alignment gives its clear
/// and select buttons a move-only alignment: the top and height fractions joined, and the left and
/// right ones, each alignment digit read as one hex digit.
/// </summary>
public class GUIElementButtonTests
{
    [Fact]
    public void The_clear_button_moves_by_the_joined_fractions_read_from_the_alignment_digits_up_to_F()
    {
        var window = new DialogWindow(null);
        var element = new GUIElementButton("Supplier", 1, "", "", new Dimension(200, 20));
        // Top 1/15, left 1/3: joined as (1*15 + 1*3)/(15*3) = 18/45.
        element.OwnerAlignment = new __Usual(new IntPtr(0x1F001300));

        element.Draw(window, new Point(10, 100));

        var clear = window.GetControl("ClearSupplier");
        Assert.Equal(new IntPtr(0x184500), (IntPtr)clear.OwnerAlignment);
    }
}
