/*
 * Wraps one float setting with its default, limits and a linear display scale. Value holds the raw
 * number and UIValue is derived as (Value - offset) / zoom; writing either one updates the same
 * field and announces both names, so bindings on each side stay in step.
 */
using System;
using System.ComponentModel;

namespace Norremex.APSM.Struct
{
    public class Property : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private float value;
        public readonly float defaultValue;
        public readonly float minValue;
        public readonly float maxValue;
        public readonly float zoom;
        public readonly float offset;
        /// <summary>
        /// The offset defaults to 0 here, so UIValue is simply Value / zoom.
        /// </summary>
        public Property(float minValue, float maxValue, float defaultValue, float zoom)
            : this(minValue, maxValue, defaultValue, zoom, 0)
        {
        }

        public Property(float minValue, float maxValue, float defaultValue, float zoom, float offset)
        {
            this.value = defaultValue;
            this.defaultValue = defaultValue;
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.zoom = zoom;
            this.offset = offset;
        }

        public float Value
        {
            get { return value; }
            set
            {
                this.value = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                    this.PropertyChanged(this, new PropertyChangedEventArgs("UIValue"));
                }
            }
        }

        public float UIValue
        {
            // For zoom 10 and offset 0, a raw 250 shows as 25, and writing 25 back stores 25 * 10
            // + 0 = 250. Neither setter clamps to minValue or maxValue.
            get { return (value - offset) / zoom; }
            set
            {
                this.value = value * zoom + offset;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                    this.PropertyChanged(this, new PropertyChangedEventArgs("UIValue"));
                }
            }
        }

        public float UIMaxValue
        {
            // A negative zoom reverses the order, so the UI bounds swap ends: with min 0, max 100
            // and zoom -1, UIMaxValue is 0 and UIMinValue is -100.
            get { return ((zoom >= 0 ? maxValue : minValue) - offset) / zoom; }
        }

        public float UIMinValue
        {
            get { return ((zoom >= 0 ? minValue : maxValue) - offset) / zoom; }
        }

        public void Clear()
        {
            this.Value = this.defaultValue;
        }

        public bool Equals(Property p)
        {
            if (p == null)
                return false;

            // Only the raw Value is compared; limits, zoom and offset are ignored.
            return this.Value.Equals(p.Value);
        }
    }
}
