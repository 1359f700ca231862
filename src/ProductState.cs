public enum ProductState
{
	PRODUCT_STATE_NOT_BUY = 0,
}
