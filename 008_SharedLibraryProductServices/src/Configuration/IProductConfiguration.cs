/*
 * Holds the product's TargetServer choice and its UI configuration, both readable and settable.
 */
using SharedLibrary.Product.Services.Model;
using SharedLibrary.Product.UI.Interfaces;

namespace SharedLibrary.Product.Services.Configuration
{
    public interface IProductConfiguration
    {
        TargetServer TargetServer { get; set; }
        IUiConfiguration UiConfiguration { get; set; }
    }
}
