/*
 * Models a placeable shape: type, size, colors, stroke, rotation, alignment, text wrapping and the
 * wrap distances to surrounding content. Lengths are held as integer fields. The point-based
 * double properties and the unit-parameterized Get/Set methods read and write the same fields, so
 * a value set through one is seen by the other. Angle assignments are normalized into the range 0
 * to 360. The colors are created on demand, so reading them does not return null.
 */
using System;
using HorizontalAlignment = ZalvoRo.Models.Enums.HorizontalAlignment;
using ZalvoRo.Extensions;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Placeable shape. Every setter calls SetNoChangeStatusAsUpdated after storing the new value, which records the
    /// edit on the shape's status.
    /// </summary>
    public class Shape : ContentElement
    {
        public Shape()
        {
        }


        /// <summary>
        /// The index is computed by the base class from the element's position among Shape
        /// elements, and the setter discards the assigned value.
        /// </summary>
        public int Index { get => base.GetIndex<Shape>(); set { } }

        private ShapeType _type;

        public ShapeType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                SetNoChangeStatusAsUpdated();
            }
        }

        internal string _relationshipId;

        private long _width;

        /// <summary>
        /// Width in points. The value is converted to and from the integer field on every access,
        /// so it shares state with GetWidth and SetWidth in other units.
        /// </summary>
        public double Width
        {
            get
            {
                return _width.ConvertToDouble(Units.pt);
            }
            set
            {
                _width = value.ConvertToLongFromDouble(Units.pt);
                SetNoChangeStatusAsUpdated();
            }
        }

        private long _height;

        /// <summary>
        /// Height in points, stored like Width in an integer field shared with GetHeight and
        /// SetHeight.
        /// </summary>
        public double Height
        {
            get
            {
                return _height.ConvertToDouble(Units.pt);
            }
            set
            {
                _height = value.ConvertToLongFromDouble(Units.pt);
                SetNoChangeStatusAsUpdated();
            }
        }

        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                SetNoChangeStatusAsUpdated();
            }
        }

        private Color _fillColor;

        public Color FillColor
        {
            // A null field is replaced by Color("FFFFFF") on first read and cached, so later reads
            // return the same instance.
            get
            {
                if (_fillColor == null)
                {
                    _fillColor = new Color("FFFFFF");
                }
                return _fillColor;
            }
            set
            {
                // Assigning null stores Color("FFFFFF00"), which is a different value from the
                // getter's default.
                if (value == null)
                {
                    _fillColor = new Color("FFFFFF00");
                }
                else
                {
                    _fillColor = value;
                }
                SetNoChangeStatusAsUpdated();
            }
        }

        private Color _strokeColor;

        public Color StrokeColor
        {
            // Same lazy default as FillColor: Color("FFFFFF") is cached when the field is still
            // null.
            get
            {
                if (_strokeColor == null)
                {
                    _strokeColor = new Color("FFFFFF");
                }
                return _strokeColor;
            }
            set
            {
                // Null is replaced with Color("FFFFFF00") rather than stored, so StrokeColor never
                // yields null afterwards.
                if (value == null)
                {
                    _strokeColor = new Color("FFFFFF00");
                }
                else
                {
                    _strokeColor = value;
                }
                SetNoChangeStatusAsUpdated();
            }
        }

        private int _strokeWeight;

        public int StrokeWeight
        {
            get
            {
                return _strokeWeight;
            }
            set
            {
                _strokeWeight = value;
                SetNoChangeStatusAsUpdated();
            }
        }

        public uint Id { get; set; }

        private double _angle;

        public double Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                // The C# remainder keeps the sign of the dividend, so negatives need the extra
                // step. For example, -90 % 360 is -90, and adding 360 stores 270. 450 % 360 stores
                // 90, and 360 stores 0.
                double normalizedAngle = value % 360;
                if (normalizedAngle < 0)
                {
                    normalizedAngle += 360;
                }
                _angle = normalizedAngle;
                SetNoChangeStatusAsUpdated();
            }
        }

        private HorizontalAlignment _horizontalAlignment;
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return _horizontalAlignment;
            }
            set
            {
                _horizontalAlignment = value;
                SetNoChangeStatusAsUpdated();
            }
        }

        private VerticalAlignment _verticalAlignment;
        public VerticalAlignment VerticalAlignment
        {
            get
            {
                return _verticalAlignment;
            }
            set
            {
                _verticalAlignment = value;
                SetNoChangeStatusAsUpdated();
            }
        }

        private WrapText _wrapText;

        public WrapText WrapText
        {
            get
            {
                return _wrapText;
            }
            set
            {
                _wrapText = value;
                SetNoChangeStatusAsUpdated();
            }
        }

        /// <summary>
        /// The wrap distances are stored unsigned, so the point-based setters reject negative input
        /// before the cast.
        /// </summary>
        private uint _distanceFromTop;
        public double DistanceFromTop
        {
            get
            {
                return _distanceFromTop.ConvertToDouble(Units.pt);
            }
            set
            {
                // A value of -1 throws here and leaves the stored distance and the change status
                // untouched.
                if (value < 0) throw new ArgumentOutOfRangeException("distanceFromTop");
                _distanceFromTop = (uint)value.ConvertToLongFromDouble(Units.pt);
                SetNoChangeStatusAsUpdated();
            }
        }

        private uint _distanceFromBottom;
        public double DistanceFromBottom
        {
            get
            {
                return _distanceFromBottom.ConvertToDouble(Units.pt);
            }
            set
            {
                // Negative input is rejected before conversion, as in DistanceFromTop, and the
                // exception names the property.
                if (value < 0) throw new ArgumentOutOfRangeException("distanceFromBottom");
                _distanceFromBottom = (uint)value.ConvertToLongFromDouble(Units.pt);
                SetNoChangeStatusAsUpdated();
            }
        }

        private uint _distanceFromLeft;
        public double DistanceFromLeft
        {
            get
            {
                return _distanceFromLeft.ConvertToDouble(Units.pt);
            }
            set
            {
                // The guard runs before any state changes, so a failed assignment leaves the old
                // distance in place.
                if (value < 0) throw new ArgumentOutOfRangeException("distanceFromLeft");
                _distanceFromLeft = (uint)value.ConvertToLongFromDouble(Units.pt);
                SetNoChangeStatusAsUpdated();
            }
        }

        private uint _distanceFromRight;
        public double DistanceFromRight
        {
            get
            {
                return _distanceFromRight.ConvertToDouble(Units.pt);
            }
            set
            {
                // The final value is the converted length cast to uint, and it is read back
                // through the same field by GetDistanceFromRight.
                if (value < 0) throw new ArgumentOutOfRangeException("distanceFromRight");
                _distanceFromRight = (uint)value.ConvertToLongFromDouble(Units.pt);
                SetNoChangeStatusAsUpdated();
            }
        }

        /// <summary>
        /// Routes the integers through the Width and Height properties, so both are taken as points
        /// and each assignment is recorded separately.
        /// </summary>
        public void Resize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public void Rotate(double angle)
        {
            // Goes through Angle, so any input is normalized. Rotate(-45) stores 315.
            Angle = angle;
        }

        public void FlipHorizontal()
        {
            // Adds 180 through Angle, so normalization wraps the sum: 270 becomes 90.
            Angle += 180;
        }

        public void FlipVertical()
        {
            // Also adds 180 through Angle with the same wraparound: 200 becomes 20.
            Angle += 180;
        }
        // Methods for getting and setting width and height
        public double GetWidth(Units measurementUnit = Units.EMU)
        {
            // Reads the same field as Width, converted into the requested unit, with EMU as the
            // default.
            return _width.ConvertToDouble(measurementUnit);
        }

        public void SetWidth(double width, Units measurementUnit = Units.EMU)
        {
            // Writes the field that Width also reads, so SetWidth(x, Units.pt) leaves Width equal
            // to x, subject only to the conversion round trip.
            _width = width.ConvertToLongFromDouble(measurementUnit);

            SetNoChangeStatusAsUpdated();
        }

        public double GetHeight(Units measurementUnit = Units.EMU)
        {
            // Height in the requested unit, from the field shared with the Height property.
            return _height.ConvertToDouble(measurementUnit);
        }

        public void SetHeight(double height, Units measurementUnit = Units.EMU)
        {
            // Replaces the stored height and records the change, just as the Height property does.
            _height = height.ConvertToLongFromDouble(measurementUnit);

            SetNoChangeStatusAsUpdated();
        }

        public double GetDistanceFromTop(Units measurementUnit = Units.EMU)
        {
            // Same field as DistanceFromTop, converted into the requested unit.
            return _distanceFromTop.ConvertToDouble(measurementUnit);
        }

        public void SetDistanceFromTop(double distanceFromTop, Units measurementUnit = Units.EMU)
        {
            // The converted length is cast straight to uint, and no sign check is made in this
            // method.
            _distanceFromTop = (uint)distanceFromTop.ConvertToLongFromDouble(measurementUnit);

            SetNoChangeStatusAsUpdated();
        }

        public double GetDistanceFromBottom(Units measurementUnit = Units.EMU)
        {
            // Reads the field shared with DistanceFromBottom.
            return _distanceFromBottom.ConvertToDouble(measurementUnit);
        }

        public void SetDistanceFromBottom(double distanceFromBottom, Units measurementUnit = Units.EMU)
        {
            // Converts from the given unit and casts to uint before storing.
            _distanceFromBottom = (uint)distanceFromBottom.ConvertToLongFromDouble(measurementUnit);

            SetNoChangeStatusAsUpdated();
        }

        public double GetDistanceFromLeft(Units measurementUnit = Units.EMU)
        {
            // Reads the field shared with DistanceFromLeft.
            return _distanceFromLeft.ConvertToDouble(measurementUnit);
        }

        public void SetDistanceFromLeft(double distanceFromLeft, Units measurementUnit = Units.EMU)
        {
            // Converts from the given unit and casts to uint, matching the other unit-based
            // distance setters.
            _distanceFromLeft = (uint)distanceFromLeft.ConvertToLongFromDouble(measurementUnit);

            SetNoChangeStatusAsUpdated();
        }

        public double GetDistanceFromRight(Units measurementUnit = Units.EMU)
        {
            // Reads the field shared with DistanceFromRight.
            return _distanceFromRight.ConvertToDouble(measurementUnit);
        }

        public void SetDistanceFromRight(double distanceFromRight, Units measurementUnit = Units.EMU)
        {
            // Stores the converted right distance and records the change.
            _distanceFromRight = (uint)distanceFromRight.ConvertToLongFromDouble(measurementUnit);

            SetNoChangeStatusAsUpdated();
        }

        /// <inheritdoc />
        public override Models.Abstract.ContentElement Clone()
        {
            // Delegates to the base class clone helper typed as Shape.
            return Models.Abstract.ContentElement.CloneObject<Shape>(this);
        }
    }
}
