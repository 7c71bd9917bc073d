/*
 * Lists the products the trial code knows and gives each a trial length in days; every product,
 * and any other value, gets 30, which HasTrialWareExpired compares against whole elapsed days.
 */
namespace ReUsableCode.ProductsHelper
{
    public class Products
    {
        public enum CompanyProducts { RegistryBouncer, RegistryJumper, StartApplications }

        public static int GetProductExpirationDays(CompanyProducts prod)
        {
            switch(prod)
            {
                case Products.CompanyProducts.RegistryBouncer:
                    return 30;

                case Products.CompanyProducts.RegistryJumper:
                    return 30;
                case Products.CompanyProducts.StartApplications:
                    return 30;
        }
            return 30;
        }
    }
}
