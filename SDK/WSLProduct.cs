/*
 * Copies a client product's Name, Edition and Model into a settable object with the same property
 * names.
 */
namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLProduct
    {
        public string Name { get; set; }
        public string Edition { get; set; }
        public string Model { get; set; }

        public WSLProduct(WSL.SDK.Client.Product pr)
        {
            this.Name = pr.Name;
            this.Edition = pr.Edition;
            this.Model = pr.Model;
        }
    }
}
