using Xunit;
using BelteLor.Classes;

namespace BelteLor.Tests;

/// <summary>
/// xUnit makes a new instance for each test and disposes it afterwards, so each test's rows are
/// deleted when that test ends.
/// </summary>
public class SpecialOfferTests : IDisposable
{
    private readonly TestData _data = new();

    public void Dispose() => _data.Dispose();

    private static SpecialOffer Offer(string number, string nameDe, string nameEn, double price, string image) =>
        new(new Dictionary<string, object>
        {
            { "articlenumber", number }, { "name_de", nameDe }, { "name_en", nameEn }, { "price", price },
            { "image", image },
        });

    private string Insert(double price)
    {
        string number = TestData.NewArticleNumber();
        new Classes.MySql().Insert_SpecialOffer(Offer(number, "Perlen", "Beads", price, "beads.png"));
        // The row is registered right after the insert, so Dispose deletes it by article number
        // even when a later assertion fails.
        _data.Forget("article_specialOffers", "articlenumber", number);
        return number;
    }

    /// <summary>
    /// Returns null when no listed offer has the number. SingleOrDefault throws if two offers share
    /// it.
    /// </summary>
    private static SpecialOffer Listed(string number) =>
        new Classes.MySql().Get_SpecialOffers().SingleOrDefault(o => o.ArticleNumber == number);

    [Fact]
    public void Insert_SpecialOffer_adds_an_offer_that_is_listed()
    {
        string number = Insert(4.95);

        SpecialOffer offer = Listed(number);
        Assert.Equal("Perlen", offer.name_de);
        Assert.Equal("Beads", offer.name_en);
        Assert.Equal(4.95, offer.price);
        Assert.Equal("beads.png", offer.imagePath);
    }

    [Fact]
    public void Update_SpecialOffer_finds_the_offer_by_article_number()
    {
        string number = Insert(4.95);

        new Classes.MySql().Update_SpecialOffer(Offer(number, "Glasperlen", "Glass beads", 3.5, "glass.png"));

        SpecialOffer offer = Listed(number);
        Assert.Equal(new object[] { "Glasperlen", "Glass beads", 3.5, "glass.png" },
            new object[] { offer.name_de, offer.name_en, offer.price, offer.imagePath });
    }

    [Fact]
    public void Delete_SpecialOffer_removes_the_offer()
    {
        string number = Insert(4.95);

        // The offer deleted is the one read back from the listing, not the one built for the
        // insert.
        new Classes.MySql().Delete_SpecialOffer(Listed(number));

        Assert.Null(Listed(number));
    }
}
