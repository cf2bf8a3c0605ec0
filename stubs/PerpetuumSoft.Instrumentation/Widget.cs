// Stand-in for the commercial PerpetuumSoft Instrumentation library: the widgets. InstrumentationStream
// takes this stand-in's own XML format, one node per element: its kind (the model's class name, e.g.
// Label or Specialized.Digits) and its Name, Bounds ("x, y, width, height") and starting values as
// attributes. The widget paints each visible element plainly: its outline, name, text or value.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using PerpetuumSoft.Framework.Drawing;
using PerpetuumSoft.Instrumentation.Model;

namespace PerpetuumSoft.Instrumentation.Windows.Forms
{
    public class Widget : UserControl
    {
        // Pixels of mouse movement for one step of a slider that the user turns.
        private const int TurnStep = 10;
        private static readonly Font CaptionFont = new Font(FontFamily.GenericSansSerif, 6f, GraphicsUnit.Pixel);
        private static readonly StringFormat CaptionFormat = new StringFormat(StringFormatFlags.NoWrap);
        private Instrument instrument = new Instrument();
        private string instrumentationStream;
        private double zoomScale = 1.0;
        private Slider turning;
        private int turnY;

        public Widget()
        {
            DoubleBuffered = true;
        }

        public Instrument Instrument
        {
            get { return instrument; }
        }

        public bool HideFocusRectangle { get; set; }

        public double ZoomScale
        {
            get { return zoomScale; }
            set { zoomScale = value; Invalidate(); }
        }

        public string InstrumentationStream
        {
            get { return instrumentationStream; }
            set
            {
                instrumentationStream = value;
                XmlDocument document = new XmlDocument();
                document.LoadXml(value);
                instrument = (Instrument)LoadElement(document.DocumentElement, null);
                instrument.Repaint = Invalidate;
                Invalidate();
            }
        }

        // The topmost visible element whose bounds hold the point, else the instrument itself.
        public Element GetElementAt(int x, int y)
        {
            Point point = new Point((int)(x / zoomScale), (int)(y / zoomScale));
            return Find(instrument, point) ?? instrument;
        }

        private static Element Find(Element element, Point point)
        {
            Element found = null;
            foreach (Element child in element.Children)
            {
                if (!child.Visible)
                {
                    continue;
                }
                if (child.Bounds.Contains(point))
                {
                    found = child;
                }
                found = Find(child, point) ?? found;
            }
            return found;
        }

        private static Element LoadElement(XmlElement node, Element parent)
        {
            Type type = typeof(Element).Assembly.GetType("PerpetuumSoft.Instrumentation.Model." + node.Name, true);
            Element element = (Element)Activator.CreateInstance(type);
            element.Parent = parent;
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            foreach (XmlAttribute attribute in node.Attributes)
            {
                PropertyInfo property = type.GetProperty(attribute.Name, flags);
                object value = property.PropertyType == typeof(SolidFill)
                    ? new SolidFill((Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromInvariantString(attribute.Value))
                    : TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(attribute.Value);
                property.SetValue(element, value);
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlElement)
                {
                    element.Children.Add(LoadElement((XmlElement)child, element));
                }
            }
            return element;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.ScaleTransform((float)zoomScale, (float)zoomScale);
            PaintElement(e.Graphics, instrument);
        }

        private void PaintElement(Graphics graphics, Element element)
        {
            if (!element.Visible)
            {
                return;
            }
            if (!element.Bounds.IsEmpty)
            {
                using (Pen pen = new Pen(element.Colour))
                using (Brush brush = new SolidBrush(element.Colour))
                {
                    graphics.DrawRectangle(pen, element.Bounds);
                    graphics.DrawString(element.Caption, CaptionFont, brush, element.Bounds, CaptionFormat);
                }
            }
            foreach (Element child in element.Children)
            {
                PaintElement(graphics, child);
            }
        }

        // A press on a slider marked as turned by the user, or on an element inside it, starts a turn.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Element element = GetElementAt(e.X, e.Y);
            while (element != null && !(element is Slider && ((Slider)element).Turned))
            {
                element = element.Parent;
            }
            turning = element as Slider;
            turnY = e.Y;
            base.OnMouseDown(e);
        }

        // Each step of movement up adds one to the slider's value, each step down takes one off.
        protected override void OnMouseMove(MouseEventArgs e)
        {
            while (turning != null && turnY - e.Y >= TurnStep)
            {
                turning.Turn(1);
                turnY -= TurnStep;
            }
            while (turning != null && e.Y - turnY >= TurnStep)
            {
                turning.Turn(-1);
                turnY += TurnStep;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            turning = null;
            base.OnMouseUp(e);
        }
    }

    public class IndicatorWidget : Widget
    {
        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public string SliderName { get; set; }
    }
}
