/// <summary>
/// Holds mesh vertex data (position, texture, colour and normal vectors plus a weight), with
/// helpers to zero, copy, average and colour-blend a vertex. YRibIndexed records an edge as a pair
/// of vertex indices.
/// </summary>
public struct YVertex {
    public YVector position;
    public YVector texture;
    public YVector color;
    public YVector normal;
    public float weight;
    public void Set_Zero() {
        this.position = new YVector(0,0,0,0);
        this.texture = new YVector(0,0,0,0);
        this.color = new YVector(0,0,0,0);
        this.normal = new YVector(0,0,0,0);
        weight = 0;
    }
    public YVertex Clone () {
        YVertex anobject = new YVertex () {
            position = position.Clone() ,
            texture = texture.Clone(),
            color = color.Clone(),
            normal = normal.Clone(),
        };
        return(anobject );
    }
    public static YVertex Average ( YVertex one, YVertex two ) {
        YVertex anobject = new YVertex () {
            position    =   YVector.Average_XYZW ( one.position, two.position ),    
            normal      =   YVector.Average_XYZW ( one.normal, two.normal ),    
            texture     =   YVector.Average_XYZW ( one.texture, two.texture ),    
            color       =   YVector.Average_XYZW ( one.color, two.color ),    
        };
        return(anobject );
    }
    /// <summary>
    /// Blends toward bleed_color below y_to. alpha is the height fraction from y_from to y_to,
    /// clamped at 0, and a vertex above y_to is left unchanged. With y_from 0, y_to 10 and y 2.5,
    /// alpha is 0.25, giving 75% bleed colour and 25% own colour.
    /// </summary>
    public void Apply_Color_Bleed_By_Y_Self ( double y_from, double y_to, YVector bleed_color ) {
        double alpha = (position.y - y_from) / (y_to - y_from);
        if ( alpha > 1.0 ) return;
        if ( alpha < 0 ) alpha = 0;
        YVector result = new YVector(
            (float)( ( bleed_color.r * ( 1.0 - alpha ) ) + ( color.r * ( alpha ) ) ),
            (float)( ( bleed_color.g * ( 1.0 - alpha ) ) + ( color.g * ( alpha ) ) ),
            (float)( ( bleed_color.b * ( 1.0 - alpha ) ) + ( color.b * ( alpha ) ) ),
            (float)( ( bleed_color.a * ( 1.0 - alpha ) ) + ( color.a * ( alpha ) ) )
        );
        color = result;

    }
}
public struct YRibIndexed {
    public int a_index;
    public int b_index;
    /// <summary>
    /// Order-independent: edge (3,7) matches both (3,7) and (7,3).
    /// </summary>
    public bool is_The_Same ( int index1, int index2 ) {
        if ( a_index == index1 && b_index == index2 ) return(true);
        if ( a_index == index2 && b_index == index1 ) return(true);
        return(false);
    }
    /// <summary>
    /// -1 marks both indices as unset.
    /// </summary>
    public void Reset ( ) {
        a_index = -1;
        b_index = -1;
    }
}
