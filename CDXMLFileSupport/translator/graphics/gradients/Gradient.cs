/*
 * Base for gradients: an id set at construction and a list of colour stops kept in the order they
 * are added or inserted. Offsets are neither sorted nor checked.
 */
using System.Collections.Generic;

namespace translator.graphics.gradients
{
    public abstract class Gradient
    {
        protected string myId;
        protected List<GradientStop> myStops;

        protected Gradient(string id)
        {
            myId = id;
            myStops = new List<GradientStop>();
        }

        public void AddStop(GradientStop stop)
        {
            myStops.Add(stop);
        }

        /// <summary>
        /// Removes the first stop that is the same object, since GradientStop does not override
        /// Equals.
        /// </summary>
        public void RemoveStop(GradientStop stop)
        {
            myStops.Remove(stop);
        }

        public void InsertStop(GradientStop stop, int index)
        {
            myStops.Insert(index, stop);
        }

        public string Id
        {
            get { return myId;  }

        }

        public List<GradientStop> Stops
        {
            get { return myStops; }

        }
    }
}
