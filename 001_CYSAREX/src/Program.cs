/*
 * Picks a product from the first argument and registers its trial key through TrialWare, silently
 * exiting for any other input.
 */
using System;
using ReUsableCode.ProductsHelper;
using ReUsableCode.TrialWareHelper;
namespace CYSAREX
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args == null || args.Length == 0)
                return;

            string Action = args[0];

            // Matching is exact and case-sensitive, and there is no default case, so values such
            // as "tra" register nothing.
            switch (Action)
            {
                case "TRA":
                    TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryJumper);
                    break;
                case "RB":
                    TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryBouncer);
                    break;
            }
        }
    }
}
