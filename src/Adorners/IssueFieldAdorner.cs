/*
 * Draws an issue marker over a form element that has a problem: a status icon when the issue's
 * image can be loaded, otherwise a rounded outline around the element. Hovering shows the issue
 * description in a tooltip, and a left click runs the OnIconClick callback. OnRender reads the
 * adorned element's current ActualWidth and ActualHeight on every pass, so the marker follows the
 * element's size. MeasureOverride invalidates the visual on each measure pass, so the marker is
 * redrawn with fresh sizes.
 */
using ReadyShipper.Model;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;

namespace ReadyShipper.Adorners
{
    public class IssueFieldAdorner : Adorner
    {
        /// <summary>
        /// The issue supplies the tooltip text, the icon path and the address flag, which moves the
        /// icon.
        /// </summary>
        NativeOrderIssue _issue { get; }

        public string TooltipMessage
        {
            get => _messageTooltip.Content.ToString();
            set => _messageTooltip.Content = value;
        }

        /// <summary>
        /// Alpha 204 of 255 gives about 80% opacity over a red of 204. It is used only for the
        /// outline drawn when no icon loads.
        /// </summary>
        public Brush StrokeColor = new SolidColorBrush(Color.FromArgb(204, 204, 0, 0));

        ToolTip _messageTooltip = new ToolTip();
        /// <summary>
        /// Defaults to an empty action, so the click handler can call it without a null check.
        /// </summary>
        public System.Action OnIconClick = () => { };

        public IssueFieldAdorner(UIElement adornedElement, NativeOrderIssue issue) : base(adornedElement)
        {
            _issue = issue;
            _messageTooltip.PlacementTarget = this;
            _messageTooltip.Content = issue.Description;

            Cursor = Cursors.Hand;

            // The tooltip is opened and closed by hand on mouse move and mouse leave.
            this.MouseMove += (o, e) =>
            {
                _messageTooltip.IsOpen = true;
            };

            this.MouseLeave += (o, e) =>
            {
                _messageTooltip.IsOpen = false;
            };

            this.MouseLeftButtonUp += (o, e) =>
            {
                OnIconClick();
            };
        }

        /// <summary>
        /// Takes the whole space offered, so drawing coordinates match the adorned element's own
        /// origin.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            return arrangeBounds;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var size = base.MeasureOverride(constraint);
            InvalidateVisual();
            return size;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            double thickness = 1;
            if (AdornedElement != null)
            {
                // Only controls and panels get a marker; any other element type draws nothing.
                if (AdornedElement is Control || AdornedElement is Panel)
                {
                    dynamic control = AdornedElement;

                    double width = control.ActualWidth;
                    double height = control.ActualHeight;

                    Pen renderPen = new Pen(StrokeColor, thickness);

                    var renderRect = new Rect(0, 0, width, height);

                    var imageSource = GetIssueIcon();

                    if (imageSource != null)
                    {
                        // On a Control the icon sits 20 pixels to the left of the element, outside
                        // it. On a Panel it sits 4 pixels inside the left edge. Both are 3 pixels
                        // down and 16×16.
                        Rect imageRect = control is Control
                            ? new Rect(-20, 3, 16, 16)
                            : new Rect(4, 3, 16, 16);
                        // Address issues override this and put the icon at the top right. For a
                        // 200-wide element, that is x = 175.
                        if (_issue.IsAddressIssue)
                        {
                             imageRect = new Rect(width-25, 0, 16, 16);
                        }
                        drawingContext.DrawImage(imageSource, imageRect);
                        // When an icon is drawn, the outline is skipped.
                        return;
                    }

                    drawingContext.DrawRoundedRectangle(null, renderPen, renderRect, 5, 5);
                }
            }
        }

        /// <summary>
        /// Strips the assembly component prefix, builds a pack URI and loads the bitmap. Any
        /// exception, including a null Image, yields null, and the caller then draws the outline
        /// instead.
        /// </summary>
        private ImageSource GetIssueIcon()
        {
            try
            {
                return _issue.Image.Replace("/ReadyShipper;component/", "").MakePackUri().GetBitmapImage(System.Windows.Media.Imaging.BitmapCacheOption.Default);
            }
            catch
            {
                return null;
            }
        }
    }
}
