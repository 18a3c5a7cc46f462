// Stand-in for the AjaxControlToolkit extenders that the page designers declare. The real
// toolkit is not served by the NuGet registry here; these are plain server controls that
// render nothing, so the pages that declare them build and run.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
    }

    public class TextBoxWatermarkExtender : Control
    {
    }
}
