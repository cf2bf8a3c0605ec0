// Stand-in for the commercial PerpetuumSoft Instrumentation library: the element model, only the members
// that the instruments call. A change to an element repaints the widget that shows it.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PerpetuumSoft.Framework.Drawing
{
    public class SolidFill
    {
        public SolidFill(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }
}

namespace PerpetuumSoft.Framework.Model
{
    public class PropertyEventArgs : EventArgs
    {
    }
}

namespace PerpetuumSoft.Instrumentation.Model
{
    using PerpetuumSoft.Framework.Drawing;
    using PerpetuumSoft.Framework.Model;

    public class Element
    {
        private bool visible = true;
        internal Element Parent;
        internal List<Element> Children = new List<Element>();
        internal Rectangle Bounds { get; set; }

        public string Name { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed(); }
        }

        // The element of that name in this one's tree, else null.
        public Element GetObject(string name)
        {
            if (Name == name)
            {
                return this;
            }
            foreach (Element child in Children)
            {
                Element found = child.GetObject(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal virtual string Caption
        {
            get { return Name; }
        }

        internal virtual Color Colour
        {
            get { return Color.Gray; }
        }

        protected void Changed()
        {
            Element root = this;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            Instrument instrument = root as Instrument;
            if (instrument != null && instrument.Repaint != null)
            {
                instrument.Repaint();
            }
        }
    }

    public class Instrument : Element
    {
        internal Action Repaint;

        public void Recalculate()
        {
            Changed();
        }
    }

    public class Group : Element
    {
    }

    public class Label : Element
    {
        private string text = "";
        private SolidFill fill;

        public string Text
        {
            get { return text; }
            set { text = value; Changed(); }
        }

        public SolidFill Fill
        {
            get { return fill; }
            set { fill = value; Changed(); }
        }

        internal override string Caption
        {
            get { return Name + "\n" + Text; }
        }

        internal override Color Colour
        {
            get { return fill == null ? base.Colour : fill.Color; }
        }
    }

    public class Slider : Element
    {
        private double value;
        internal double Minimum { get; set; }

        internal double Maximum { get; set; }

        // Marked in the stream: the user turns it by dragging.
        internal bool Turned { get; set; }

        public event EventHandler<PropertyEventArgs> ValueChanged;

        public double Value
        {
            get { return value; }
            set
            {
                if (this.value == value)
                {
                    return;
                }
                this.value = value;
                Changed();
                if (ValueChanged != null)
                {
                    ValueChanged(this, new PropertyEventArgs());
                }
            }
        }

        // One step up or down, past Maximum to Minimum and back.
        internal void Turn(int step)
        {
            double next = Value + step;
            if (next > Maximum)
            {
                next = Minimum;
            }
            else if (next < Minimum)
            {
                next = Maximum;
            }
            Value = next;
        }

        internal override string Caption
        {
            get { return Name + "\n" + Value; }
        }
    }

    public class LinearLevel : Element
    {
        private SolidFill fill;

        public SolidFill Fill
        {
            get { return fill; }
            set { fill = value; Changed(); }
        }

        internal override Color Colour
        {
            get { return fill == null ? base.Colour : fill.Color; }
        }
    }

    public class Joint : Element
    {
        private double radius;

        public double Radius
        {
            get { return radius; }
            set { radius = value; Changed(); }
        }
    }
}

namespace PerpetuumSoft.Instrumentation.Model.Specialized
{
    using System.Drawing;

    public class Digits : Element
    {
        private Color activeColor = Color.White;

        public Color ActiveColor
        {
            get { return activeColor; }
            set { activeColor = value; Changed(); }
        }

        internal override Color Colour
        {
            get { return activeColor; }
        }
    }
}
