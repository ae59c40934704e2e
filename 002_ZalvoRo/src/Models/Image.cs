/*
 * A picture element for the document model. The constructors, LoadFromFile and LoadFromStream all
 * turn their input into an AnyBitmap and pass it to SetImageFromBitmap. That method derives the
 * size in points from pixel counts and resolution, detects the encoded type and stores ImageData.
 * Size and wrap distances are kept as integer fields and converted on every read and write: the
 * properties use points, and the Get/Set methods take a unit that defaults to EMU. Setters other
 * than Id and Index call SetNoChangeStatusAsUpdated, and load failures surface as
 * ImageLoadException.
 */
using DocumentFormat.OpenXml.Drawing;
using ObmerenSoftware.Drawing;
using ZalvoRo.Models.Exceptions;
using System;
using ZalvoRo.Models.Enums;
using ZalvoRo.Models.Extensions;
using ZalvoRo.Extensions;
using System.IO;
using ZalvoRo.Models.Abstract;

namespace ZalvoRo.Models
{
    public class Image : ContentElement
    {
        public override ContentElement Clone()
        {
            // Copies through the base class helper CloneObject, whereas ListItem and
            // MultiLevelTextList use CloneElement.
            return CloneObject(this);
        }

        /// <summary>
        /// Leaves the image with no data, zero size and no position until a caller sets them or
        /// loads a picture.
        /// </summary>
        public Image()
        {

        }
        public Image(string imagePath)
        {
            // Loading goes through LoadFromFile, so a missing path reaches the caller as an
            // ImageLoadException wrapping a FileNotFoundException.
            LoadFromFile(imagePath);
        }

        public Image(Stream imageStream)
        {
            try
            {
                // The bitmap is disposed when the try block ends, so SetImageFromBitmap must take
                // everything it needs from it before returning. An ImageLoadException thrown
                // inside is wrapped again, so messages nest.
                using var bitmap = new AnyBitmap(imageStream);
                SetImageFromBitmap(bitmap);
            }
            catch (Exception ex)
            {
                throw new ImageLoadException("Error loading image from stream: " + ex.Message, ex);
            }
        }

        public Image(AnyBitmap anyBitmap)
        {
            try
            {
                // Only the clone is disposed at the end of the block, never the bitmap the caller
                // passed in.
                using var bitmap = anyBitmap.Clone();
                SetImageFromBitmap(bitmap);
            }
            catch (Exception ex)
            {
                throw new ImageLoadException("Error loading image from bitmap: " + ex.Message, ex);
            }
        }
        /// <summary>
        /// The getter finds this element's place among Image siblings through GetIndex; the setter
        /// discards any assigned value.
        /// </summary>
        public int Index
        {
            get
            {
                return GetIndex<Image>();
            }
            set
            {
            }
        }

        /// <summary>
        /// Created at (0, 0) on first read, so the getter never returns null. Reading does not call
        /// SetNoChangeStatusAsUpdated.
        /// </summary>
        public ElementPosition Position { get { return _position ??= new ElementPosition { X = 0, Y = 0 }; } set { _position = value; SetNoChangeStatusAsUpdated(); } }
        private ElementPosition? _position = null;

        /// <summary>
        /// Stored in _locationCX, the same field that GetWidth and SetWidth use, so Width = x and
        /// SetWidth(x, Units.pt) store the same value.
        /// </summary>
        public double Width { get => _locationCX.ConvertToDouble(Units.pt); set { _locationCX = value.ConvertToLongFromDouble(Units.pt); SetNoChangeStatusAsUpdated(); } }

        private long _locationCX;

        public double Height { get => _locationCY.ConvertToDouble(Units.pt); set { _locationCY = value.ConvertToLongFromDouble(Units.pt); SetNoChangeStatusAsUpdated(); } }

        private long _locationCY;

        public string ImageData { get; private set; }
        public string Name { get => _name; set { _name = value; SetNoChangeStatusAsUpdated(); } }
        private string _name;
        /// <summary>
        /// Unlike the other setters, assigning Id does not call SetNoChangeStatusAsUpdated.
        /// </summary>
        public uint Id { get => _id; set => _id = value; }
        private uint _id;
        public ImageType Type { get => _imageType; set { _imageType = value; SetNoChangeStatusAsUpdated(); } }
        private ImageType _imageType;

        public WrapText WrapText { get => _wrapText; set { _wrapText = value; SetNoChangeStatusAsUpdated(); } }
        private WrapText _wrapText;

        public double DistanceFromTop
        {
            get => _distanceFromTop.ConvertToDouble(Units.pt);
            set
            {
                // The check runs before conversion, so a negative value throws and leaves the
                // stored distance unchanged; the result is then cast to uint.
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(DistanceFromTop));
                _distanceFromTop = (uint)value.ConvertToLongFromDouble(Units.pt);
                SetNoChangeStatusAsUpdated();
            }
        }

        private uint _distanceFromTop;

        public double DistanceFromBottom
        {
            get => _distanceFromBottom.ConvertToDouble(Units.pt);
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(DistanceFromBottom));
                _distanceFromBottom = (uint)value.ConvertToLongFromDouble(Units.pt);
                SetNoChangeStatusAsUpdated();
            }
        }

        private uint _distanceFromBottom;

        public double DistanceFromLeft
        {
            get => _distanceFromLeft.ConvertToDouble(Units.pt);
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(DistanceFromLeft));
                _distanceFromLeft = (uint)value.ConvertToLongFromDouble(Units.pt);
                SetNoChangeStatusAsUpdated();
            }
        }

        private uint _distanceFromLeft;

        public double DistanceFromRight
        {
            get => _distanceFromRight.ConvertToDouble(Units.pt);
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(DistanceFromRight));
                _distanceFromRight = (uint)value.ConvertToLongFromDouble(Units.pt);
                SetNoChangeStatusAsUpdated();
            }
        }

        private uint _distanceFromRight;
        /// <summary>
        /// The Get/Set pairs default to EMU while the matching properties use points, so calling
        /// them without a unit argument reads and writes a different scale than the properties.
        /// </summary>
        public double GetWidth(Units measurementUnit = Units.EMU)
        {
            return _locationCX.ConvertToDouble(measurementUnit);
        }

        public void SetWidth(double width, Units measurementUnit = Units.EMU)
        {
            _locationCX = width.ConvertToLongFromDouble(measurementUnit);
            SetNoChangeStatusAsUpdated();
        }

        public double GetHeight(Units measurementUnit = Units.EMU)
        {
            return _locationCY.ConvertToDouble(measurementUnit);
        }

        public void SetHeight(double height, Units measurementUnit = Units.EMU)
        {
            _locationCY = height.ConvertToLongFromDouble(measurementUnit);
            SetNoChangeStatusAsUpdated();
        }

        public double GetDistanceFromTop(Units measurementUnit = Units.EMU)
        {
            return _distanceFromTop.ConvertToDouble(measurementUnit);
        }

        public void SetDistanceFromTop(double distanceFromTop, Units measurementUnit = Units.EMU)
        {
            // Converts and then casts to uint; unlike the DistanceFromTop property, this method
            // makes no sign check.
            _distanceFromTop = (uint)distanceFromTop.ConvertToLongFromDouble(measurementUnit);
            SetNoChangeStatusAsUpdated();
        }

        public double GetDistanceFromBottom(Units measurementUnit = Units.EMU)
        {
            return _distanceFromBottom.ConvertToDouble(measurementUnit);
        }

        public void SetDistanceFromBottom(double distanceFromBottom, Units measurementUnit = Units.EMU)
        {
            _distanceFromBottom = (uint)distanceFromBottom.ConvertToLongFromDouble(measurementUnit);
            SetNoChangeStatusAsUpdated();
        }

        public double GetDistanceFromLeft(Units measurementUnit = Units.EMU)
        {
            return _distanceFromLeft.ConvertToDouble(measurementUnit);
        }

        public void SetDistanceFromLeft(double distanceFromLeft, Units measurementUnit = Units.EMU)
        {
            _distanceFromLeft = (uint)distanceFromLeft.ConvertToLongFromDouble(measurementUnit);
            SetNoChangeStatusAsUpdated();
        }

        public double GetDistanceFromRight(Units measurementUnit = Units.EMU)
        {
            return _distanceFromRight.ConvertToDouble(measurementUnit);
        }

        public void SetDistanceFromRight(double distanceFromRight, Units measurementUnit = Units.EMU)
        {
            _distanceFromRight = (uint)distanceFromRight.ConvertToLongFromDouble(measurementUnit);
            SetNoChangeStatusAsUpdated();
        }
        public void LoadFromFile(string imagePath)
        {
            try
            {
                // Checks the file first so a missing path produces a FileNotFoundException, which
                // the catch below wraps in ImageLoadException.
                if (!File.Exists(imagePath))
                {
                    throw new FileNotFoundException("The image file was not found: " + imagePath);
                }

                using var bitmap = AnyBitmap.FromFile(imagePath);
                SetImageFromBitmap(bitmap);
            }
            catch (Exception ex)
            {
                throw new ImageLoadException("Error loading image from file: " + ex.Message, ex);
            }
        }

        public void LoadFromStream(Stream stream)
        {
            try
            {
                // Uses AnyBitmap.FromStream, whereas the stream constructor builds the bitmap with
                // new AnyBitmap(stream).
                using var bitmap = AnyBitmap.FromStream(stream);
                SetImageFromBitmap(bitmap);
            }
            catch (Exception ex)
            {
                throw new ImageLoadException("Error loading image from stream: " + ex.Message, ex);
            }
        }

        private void SetImageFromBitmap(AnyBitmap bitmap)
        {
            try
            {
                // Despite the local names, the horizontal resolution divides the width and the
                // vertical one divides the height. Each is truncated to int first, so 96.7 DPI is
                // used as 96.
                var verticalResolution = (int)bitmap.HorizontalResolution.Value;
                var horizontalResolution = (int)bitmap.VerticalResolution.Value;

                // Pixels times 72 over DPI gives points: for example, 300 pixels at 96 DPI gives
                // 225 pt. The Width and Height setters each mark the element updated too.
                Width = bitmap.Width * 72.0 / verticalResolution;
                Height = bitmap.Height * 72.0 / horizontalResolution;

                // The encoded stream is used only to detect the image type, and is disposed at the
                // end of the method.
                using var encoded = bitmap.ToStream();
                Type = encoded.GetImageType();
                // ImageData is whatever string the bitmap's ToString returns.
                ImageData = bitmap.ToString();
                SetNoChangeStatusAsUpdated();
            }
            catch (Exception ex)
            {
                throw new ImageLoadException("Error setting image from bitmap: " + ex.Message, ex);
            }
        }
    }
}
