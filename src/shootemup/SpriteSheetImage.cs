/*
 * Shows one frame of a sprite sheet. The whole bitmap sits in a clipped canvas and is scaled and
 * shifted so that only the chosen frame shows, at the control's own size. Each property setter
 * skips unchanged values and otherwise recalculates the layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ShootEmUp
{
	public sealed class SpriteSheetImage : ContentControl
	{
		private BitmapSource _bitmapSource;
		int _frameIndex;
		readonly Image _image = new Image();
		RectangleGeometry _clip = new RectangleGeometry();
		int _frameWidth = 64;
		int _frameHeight = 64;

		public SpriteSheetImage()
		{
			var canvas = new Canvas();
			canvas.Children.Add(_image);
			Content = canvas;
			canvas.Clip = _clip;
		}

		public int FrameWidth
		{
			get { return _frameWidth; }
			set
			{
				if (value == _frameWidth)
				{
					return;
				}
				_frameWidth = value;
				_Invalidate();
			}
		}

		public int FrameHeight
		{
			get { return _frameHeight; }
			set
			{
				if (value == _frameHeight)
				{
					return;
				}
				_frameHeight = value;
				_Invalidate();
			}
		}

		public BitmapSource ImageSource
		{
			get { return _bitmapSource; }
			set
			{
				if (value == _bitmapSource)
				{
					return;
				}
				_bitmapSource = value;
				_image.Source = value;
				_Invalidate();
			}
		}

		public int FrameIndex
		{
			get { return _frameIndex; }
			set
			{
				if (value == _frameIndex)
				{
					return;
				}
				_frameIndex = value;
				_Invalidate();
			}
		}

		public int FrameCount
		{
			get
			{
				// Integer division drops partial frames, so a 200-pixel-wide sheet with 64-pixel
				// frames counts 3 columns.
				var horizontalCount = _bitmapSource.PixelWidth / _frameWidth;
				var verticalCount = _bitmapSource.PixelHeight / _frameHeight;
				return horizontalCount * verticalCount;
			}
		}

		private void _Invalidate()
		{
			if (_bitmapSource == null)
			{
				return;
			}

			if (_bitmapSource.PixelWidth <= 0)
			{
				return;
			}

			// The layout needs explicit Width and Height, so set them before the last of these
			// properties.
			if (Double.IsNaN(Width) || Double.IsNaN(Height))
			{
				return;
			}

			var horizontalCount = _bitmapSource.PixelWidth / _frameWidth;

			// Frames run left to right, then row by row. For example, with a 256x128 sheet, 64x64
			// frames, a 32x32 control and index 5, there are 4 columns, so column 1 and row 1; the
			// image is offset by -32,-32 and scaled to 128x64.
			var x = _frameIndex % horizontalCount;
			var y = _frameIndex / horizontalCount;

			Canvas.SetLeft(_image, Width * -x);
			Canvas.SetTop(_image, Height * -y);
			_image.Width = _bitmapSource.PixelWidth * Width / _frameWidth;
			_image.Height = _bitmapSource.PixelHeight * Height / _frameHeight;
			_clip.Rect = new Rect(0, 0, Width, Height);
		}
	}
}
