// Stand-in for AjaxControlToolkit, which no registry here serves: only the extenders and members
// the site uses. Each one works on its target control with plain HTML and JavaScript.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public abstract class ExtenderControlBase : Control
    {
        public string TargetControlID { get; set; }
        public string BehaviorID { get; set; }
        public bool Enabled { get; set; } = true;

        protected Control FindNear(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            for (Control c = NamingContainer; c != null; c = c.NamingContainer)
            {
                Control found = c.FindControl(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        protected WebControl TargetControl
        {
            get { return FindNear(TargetControlID) as WebControl; }
        }
    }

    // Shows the popup panel over the page after Show(), hides it after Hide() or its cancel button.
    public class ModalPopupExtender : ExtenderControlBase
    {
        public string PopupControlID { get; set; }
        /// <summary>
        /// BackgroundCssClass, OkControlID and DropShadow are stored but never read in this stub,
        /// so no page-covering background is drawn and the OK control does not close the popup. The
        /// toolkit draws that background and closes the popup on OK.
        /// </summary>
        public string BackgroundCssClass { get; set; }
        public string CancelControlID { get; set; }
        public string OkControlID { get; set; }
        public bool DropShadow { get; set; }

        private bool Shown
        {
            get { return ViewState["Shown"] != null && (bool)ViewState["Shown"]; }
            set { ViewState["Shown"] = value; }
        }

        public void Show()
        {
            Shown = true;
        }

        public void Hide()
        {
            Shown = false;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var popup = FindNear(PopupControlID) as WebControl;
            if (popup == null)
                return;
            popup.Style["display"] = Shown ? "block" : "none";
            popup.Style["position"] = "fixed";
            popup.Style["z-index"] = "1000";
            popup.Style["left"] = "50%";
            popup.Style["top"] = "20%";
            popup.Style["transform"] = "translateX(-50%)";
            string show = "document.getElementById('" + popup.ClientID + "').style.display='block';return false;";
            string hide = "document.getElementById('" + popup.ClientID + "').style.display='none';return false;";
            var target = TargetControl;
            if (target != null && target.ID != popup.ID)
                target.Attributes["onclick"] = show;
            var cancel = FindNear(CancelControlID) as WebControl;
            if (cancel != null)
                cancel.Attributes["onclick"] = hide;
        }
    }

    // Asks the user to confirm before the target button posts back.
    public class ConfirmButtonExtender : ExtenderControlBase
    {
        public string ConfirmText { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var target = TargetControl;
            if (target != null && Enabled)
                target.Attributes["onclick"] = "if(!confirm('" + (ConfirmText ?? "").Replace("\\", "\\\\").Replace("'", "\\'") + "'))return false;";
        }
    }

    // Lets the browser pick a date for the target text box, written back in Format.
    public class CalendarExtender : ExtenderControlBase
    {
        public string Format { get; set; } = "d";
        /// <summary>
        /// PopupButtonID is never read and no calendar is drawn in this stub; the text box only
        /// gets data attributes. The toolkit pops up its own calendar for picking a date.
        /// </summary>
        public string PopupButtonID { get; set; }
        public DateTime StartDate { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var target = TargetControl;
            if (target == null || !Enabled)
                return;
            target.Attributes["data-calendar-format"] = Format;
            if (StartDate != DateTime.MinValue)
                target.Attributes["data-calendar-start"] = StartDate.ToString("yyyy-MM-dd");
            target.Attributes["autocomplete"] = "off";
        }
    }

    public enum MaskedEditType
    {
        None,
        Date,
        Number,
        Time,
        DateTime
    }

    // Keeps the target text box to the characters its mask allows.
    public class MaskedEditExtender : ExtenderControlBase
    {
        public string Mask { get; set; }
        public MaskedEditType MaskType { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var target = TargetControl;
            if (target == null || string.IsNullOrEmpty(Mask))
                return;
            // This stub only filters keystrokes and sets maxlength. The toolkit also shows the
            // mask's prompt characters in the box and fills in its literal characters as the user
            // types.
            string allowed = MaskType == MaskedEditType.Number ? "[0-9.,-]" : MaskType == MaskedEditType.None ? "." : "[0-9/:. APMapm-]";
            target.Attributes["maxlength"] = Mask.Replace("{", "").Length.ToString();
            target.Attributes["onkeypress"] = "return /" + allowed + "/.test(String.fromCharCode(event.which||event.keyCode));";
        }
    }

    // Validates the text of a masked text box: required, and a valid date or number for its mask type.
    public class MaskedEditValidator : BaseValidator
    {
        public string ControlExtender { get; set; }
        public bool IsValidEmpty { get; set; } = true;
        public string EmptyValueMessage { get; set; }
        public string InvalidValueMessage { get; set; }

        protected override bool EvaluateIsValid()
        {
            string value = GetControlValidationValue(ControlToValidate) ?? "";
            if (value.Trim().Length == 0)
            {
                if (!IsValidEmpty)
                    ErrorMessage = EmptyValueMessage ?? ErrorMessage;
                return IsValidEmpty;
            }
            var extender = NamingContainer.FindControl(ControlExtender) as MaskedEditExtender;
            bool valid = true;
            if (extender != null && extender.MaskType == MaskedEditType.Number)
                valid = decimal.TryParse(value, out _);
            else if (extender != null && (extender.MaskType == MaskedEditType.Date || extender.MaskType == MaskedEditType.DateTime))
                valid = DateTime.TryParse(value, out _);
            if (!valid)
                ErrorMessage = InvalidValueMessage ?? ErrorMessage;
            return valid;
        }
    }
}
