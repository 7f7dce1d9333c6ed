/// <summary>
/// Store items numbered in blocks: IAP1–IAP6 at 0–5, free items at 6–7, Cat1–Cat13 at 8–20,
/// Hat1–Hat18 at 21–38 and Glasses1–Glasses10 at 39–48, with Count at 49. For example,
/// StoreItem.Cat1 is 8 while CatType.Cat1 is 0.
/// </summary>
public enum StoreItem {
	IAP1,
	IAP2,
	IAP3,
	IAP4,
	IAP5,
	IAP6,
	
	Free_VideoAds,
	Free_Offer,
	
	Cat1,
	Cat2,
	Cat3,
	Cat4,
	Cat5,
	Cat6,
	Cat7,
	Cat8,
	Cat9,
	Cat10,
	Cat11,
	Cat12,
	Cat13,
	
	Hat1,
	Hat2,
	Hat3,
	Hat4,
	Hat5,	
	Hat6,
	Hat7,
	Hat8,
	Hat9,
	Hat10,	
	Hat11,
	Hat12,
	Hat13,
	Hat14,
	Hat15,
	Hat16,
	Hat17,
	Hat18,
	
	Glasses1,
	Glasses2,
	Glasses3,
	Glasses4,
	Glasses5,
	Glasses6,
	Glasses7,
	Glasses8,
	Glasses9,
	Glasses10,
	
		
	Count
}
