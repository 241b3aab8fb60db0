// Stand-in for the shipping engine (com.nortetor.*): the kind of goods an insurance claim is for.
namespace com.nortetor.cordage.insurance.insureshield.ws
{
    public sealed class CommodityType
    {
        public static readonly CommodityType AGRICULTURAL_MACHINERY_PARTS = new CommodityType("AGRICULTURAL_MACHINERY_PARTS", "Agricultural machinery parts");
        public static readonly CommodityType APPAREL = new CommodityType("APPAREL", "Apparel");
        public static readonly CommodityType APPLIANCES_SMALL_TOASTER_BLENDER = new CommodityType("APPLIANCES_SMALL_TOASTER_BLENDER", "Appliances small toaster blender");
        public static readonly CommodityType ART_ORIGINALS = new CommodityType("ART_ORIGINALS", "Art originals");
        public static readonly CommodityType AUDIO_EQUIPMENT = new CommodityType("AUDIO_EQUIPMENT", "Audio equipment");
        public static readonly CommodityType AUTO_MACHINERY = new CommodityType("AUTO_MACHINERY", "Auto machinery");
        public static readonly CommodityType BAGS_PAINT = new CommodityType("BAGS_PAINT", "Bags paint");
        public static readonly CommodityType BASKETS_WICKERWARE = new CommodityType("BASKETS_WICKERWARE", "Baskets wickerware");
        public static readonly CommodityType BATTERIES_COMMERCIAL = new CommodityType("BATTERIES_COMMERCIAL", "Batteries commercial");
        public static readonly CommodityType BEDDING_BLANKETS = new CommodityType("BEDDING_BLANKETS", "Bedding blankets");
        public static readonly CommodityType BEVERAGES_ALCOHOLIC = new CommodityType("BEVERAGES_ALCOHOLIC", "Beverages alcoholic");
        public static readonly CommodityType BEVERAGES_NON_ALCOHOLIC = new CommodityType("BEVERAGES_NON_ALCOHOLIC", "Beverages non alcoholic");
        public static readonly CommodityType BICYCLES = new CommodityType("BICYCLES", "Bicycles");
        public static readonly CommodityType BOATS = new CommodityType("BOATS", "Boats");
        public static readonly CommodityType CABLES_AUDIO = new CommodityType("CABLES_AUDIO", "Cables audio");
        public static readonly CommodityType CELL_PHONES = new CommodityType("CELL_PHONES", "Cell phones");
        public static readonly CommodityType CERAMIC_PORCELAIN = new CommodityType("CERAMIC_PORCELAIN", "Ceramic porcelain");
        public static readonly CommodityType CHEMICALS_FERTILIZERS = new CommodityType("CHEMICALS_FERTILIZERS", "Chemicals fertilizers");
        public static readonly CommodityType CLOCKS_WATCHES = new CommodityType("CLOCKS_WATCHES", "Clocks watches");
        public static readonly CommodityType COLLECTIBLE_ANTIQUES = new CommodityType("COLLECTIBLE_ANTIQUES", "Collectible antiques");
        public static readonly CommodityType COMMERCIAL_ELECTRONICS = new CommodityType("COMMERCIAL_ELECTRONICS", "Commercial electronics");
        public static readonly CommodityType COMPUTERS_PERSONAL = new CommodityType("COMPUTERS_PERSONAL", "Computers personal");
        public static readonly CommodityType COMPUTER_CHIPS = new CommodityType("COMPUTER_CHIPS", "Computer chips");
        public static readonly CommodityType COMPUTER_SERVERS = new CommodityType("COMPUTER_SERVERS", "Computer servers");
        public static readonly CommodityType CONSTRUCTION_EQUIPMENT = new CommodityType("CONSTRUCTION_EQUIPMENT", "Construction equipment");
        public static readonly CommodityType CONSUMER_ELECTRONICS = new CommodityType("CONSUMER_ELECTRONICS", "Consumer electronics");
        public static readonly CommodityType COOKING_UTENSILS = new CommodityType("COOKING_UTENSILS", "Cooking utensils");
        public static readonly CommodityType COSMETICS_HAIR = new CommodityType("COSMETICS_HAIR", "Cosmetics hair");
        public static readonly CommodityType DENTAL_EQUIPMENT = new CommodityType("DENTAL_EQUIPMENT", "Dental equipment");
        public static readonly CommodityType ELECTRONIC_COMPONENTS = new CommodityType("ELECTRONIC_COMPONENTS", "Electronic components");
        public static readonly CommodityType ELECTRONIC_MEASURING = new CommodityType("ELECTRONIC_MEASURING", "Electronic measuring");
        public static readonly CommodityType FERTILIZERS_FODDER = new CommodityType("FERTILIZERS_FODDER", "Fertilizers fodder");
        public static readonly CommodityType FOOD_NONPERISHABLE = new CommodityType("FOOD_NONPERISHABLE", "Food nonperishable");
        public static readonly CommodityType FOOTWEAR = new CommodityType("FOOTWEAR", "Footwear");
        public static readonly CommodityType FURNITURE_DISPLAYS = new CommodityType("FURNITURE_DISPLAYS", "Furniture displays");
        public static readonly CommodityType FURNITURE_DISPLAYS_SHELVING = new CommodityType("FURNITURE_DISPLAYS_SHELVING", "Furniture displays shelving");
        public static readonly CommodityType GIFTS_NOVELTIES = new CommodityType("GIFTS_NOVELTIES", "Gifts novelties");
        public static readonly CommodityType GUNS_AMMUNITION = new CommodityType("GUNS_AMMUNITION", "Guns ammunition");
        public static readonly CommodityType HARDWARE_TOOLS = new CommodityType("HARDWARE_TOOLS", "Hardware tools");
        public static readonly CommodityType HATS_CAPS = new CommodityType("HATS_CAPS", "Hats caps");
        public static readonly CommodityType HEATING_VENTILATION = new CommodityType("HEATING_VENTILATION", "Heating ventilation");
        public static readonly CommodityType HOME_TEXTILES = new CommodityType("HOME_TEXTILES", "Home textiles");
        public static readonly CommodityType HOUSEHOLD_ITEMS = new CommodityType("HOUSEHOLD_ITEMS", "Household items");
        public static readonly CommodityType INK_OFFICE = new CommodityType("INK_OFFICE", "Ink office");
        public static readonly CommodityType JEWELRY_COSTUME = new CommodityType("JEWELRY_COSTUME", "Jewelry costume");
        public static readonly CommodityType JEWELRY_DESIGNER = new CommodityType("JEWELRY_DESIGNER", "Jewelry designer");
        public static readonly CommodityType LAWN_GARDEN = new CommodityType("LAWN_GARDEN", "Lawn garden");
        public static readonly CommodityType LEATHER_HARNESS = new CommodityType("LEATHER_HARNESS", "Leather harness");
        public static readonly CommodityType LIGHTING_EQUIPMENT = new CommodityType("LIGHTING_EQUIPMENT", "Lighting equipment");
        public static readonly CommodityType LUGGAGE_BAGS = new CommodityType("LUGGAGE_BAGS", "Luggage bags");
        public static readonly CommodityType LUMBER_PLYWOOD = new CommodityType("LUMBER_PLYWOOD", "Lumber plywood");
        public static readonly CommodityType MACHINERY_PARTS = new CommodityType("MACHINERY_PARTS", "Machinery parts");
        public static readonly CommodityType MEDICAL_EQUIPMENT_ELECTRICAL = new CommodityType("MEDICAL_EQUIPMENT_ELECTRICAL", "Medical equipment electrical");
        public static readonly CommodityType MEDICAL_EQUIPMENT_NONELECTRICAL = new CommodityType("MEDICAL_EQUIPMENT_NONELECTRICAL", "Medical equipment nonelectrical");
        public static readonly CommodityType METAL_ALUMINUM = new CommodityType("METAL_ALUMINUM", "Metal aluminum");
        public static readonly CommodityType MISCELLANEOUS_OTHER = new CommodityType("MISCELLANEOUS_OTHER", "Miscellaneous other");
        public static readonly CommodityType MISCELLANEOUS_PERSONAL = new CommodityType("MISCELLANEOUS_PERSONAL", "Miscellaneous personal");
        public static readonly CommodityType MOTORCYCLES_BOXED = new CommodityType("MOTORCYCLES_BOXED", "Motorcycles boxed");
        public static readonly CommodityType MUSICAL_INSTRUMENTS = new CommodityType("MUSICAL_INSTRUMENTS", "Musical instruments");
        public static readonly CommodityType OFFICE_EQUIPMENT = new CommodityType("OFFICE_EQUIPMENT", "Office equipment");
        public static readonly CommodityType PACKAGING_MATERIAL = new CommodityType("PACKAGING_MATERIAL", "Packaging material");
        public static readonly CommodityType PAPER_PRODUCTS = new CommodityType("PAPER_PRODUCTS", "Paper products");
        public static readonly CommodityType PERFUME = new CommodityType("PERFUME", "Perfume");
        public static readonly CommodityType PERISHABLES_FRUITS = new CommodityType("PERISHABLES_FRUITS", "Perishables fruits");
        public static readonly CommodityType PHARMACEUTICALS = new CommodityType("PHARMACEUTICALS", "Pharmaceuticals");
        public static readonly CommodityType PIPES_CAST = new CommodityType("PIPES_CAST", "Pipes cast");
        public static readonly CommodityType PRINTED_MATTER = new CommodityType("PRINTED_MATTER", "Printed matter");
        public static readonly CommodityType ROPE_CORDAGE = new CommodityType("ROPE_CORDAGE", "Rope cordage");
        public static readonly CommodityType RUBBER_RINGS = new CommodityType("RUBBER_RINGS", "Rubber rings");
        public static readonly CommodityType RUGS_CARPET = new CommodityType("RUGS_CARPET", "Rugs carpet");
        public static readonly CommodityType SEWING_MACHINES = new CommodityType("SEWING_MACHINES", "Sewing machines");
        public static readonly CommodityType SILVERWARE = new CommodityType("SILVERWARE", "Silverware");
        public static readonly CommodityType SPORTING_GOODS = new CommodityType("SPORTING_GOODS", "Sporting goods");
        public static readonly CommodityType STONE_PRODUCTS = new CommodityType("STONE_PRODUCTS", "Stone products");
        public static readonly CommodityType SURGICAL_DRESSINGS = new CommodityType("SURGICAL_DRESSINGS", "Surgical dressings");
        public static readonly CommodityType TEA_SPICES = new CommodityType("TEA_SPICES", "Tea spices");
        public static readonly CommodityType TEXTILES_SILK = new CommodityType("TEXTILES_SILK", "Textiles silk");
        public static readonly CommodityType TIRES = new CommodityType("TIRES", "Tires");
        public static readonly CommodityType TOBACCO_PRODUCTS = new CommodityType("TOBACCO_PRODUCTS", "Tobacco products");
        public static readonly CommodityType TOYS_GAMES = new CommodityType("TOYS_GAMES", "Toys games");
        public static readonly CommodityType WALL_PAPER = new CommodityType("WALL_PAPER", "Wall paper");

        private readonly string _name;
        private readonly string _description;

        private CommodityType(string name, string description)
        {
            _name = name;
            _description = description;
        }

        public string getDescription() => _description;

        public override string ToString() => _name;
    }
}
