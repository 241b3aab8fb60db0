/*
 * Markup extension that gives XAML the image that ImageProvider.GetImage returns for the Key
 * property.
 */
using System;

using ReadyShipper.Constants;


namespace ReadyShipper.Utils.Images
{
  using System.Windows.Markup;

  public class ImageProviderExtension : MarkupExtension
  {
    public ImageKey Key { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return ImageProvider.GetImage(Key);
    }
  }
}
