/// <summary>
/// Two collection callbacks: one passes only the sender, the other also passes an item.
/// </summary>
public delegate void GLUCollectionEvent(object sender);
public delegate void GLUCollectionItemEvent(object sender, object item);
