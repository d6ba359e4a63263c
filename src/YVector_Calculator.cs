/*
 * Maps a position inside a triangle to interpolated texture coordinates, alongside two small
 * result and pair structs. To use CalculatorMachine_BarycentricTrianglePositionSolver, fill its
 * input_* fields, call a solver, then read output_is_success and output_texture; only Solve_V5 is
 * public. Each solver measures side lengths and uses Heron's formula to get the whole triangle's
 * area and the three sub-triangle areas around the test point. Each sub-area divided by the whole
 * becomes the weight of the vertex opposite it. The solvers differ in how they reject outside
 * points and in what they leave in output_texture on failure.
 */
using System;
/// <summary>
/// After Reset every field holds NaN, and is_Success looks only at offset. A struct left at its
/// default of zeros therefore reports success, so Reset has to run before a result is filled in.
/// </summary>
public struct YVector_Projection_Result {
    public float offset;
    public float distance;
    public float index;
    public float alpha;
    public YVector point;
    public void Reset () {
         offset = float.NaN;
         distance = float.NaN;
         index = float.NaN;
         alpha = float.NaN;
         point = new YVector ( float.NaN, float.NaN, float.NaN, float.NaN );   
    }
    public bool is_Success {
        get {
            if ( float.IsNaN ( offset ) ) return ( false );
            return ( true );    
        }   
    }
}
public class CalculatorMachine_BarycentricTrianglePositionSolver {
    public bool output_is_success;
    public YVectorD input_a_position = new YVectorD(0,0,0,0);
    public YVectorD input_b_position = new YVectorD(0,0,0,0);
    public YVectorD input_c_position = new YVectorD(0,0,0,0);
    public YVectorD input_a_texture = new YVectorD(0,0,0,0);
    public YVectorD input_b_texture = new YVectorD(0,0,0,0);
    public YVectorD input_c_texture = new YVectorD(0,0,0,0);
    public YVectorD input_test_position = new YVectorD(0,0,0,0);
    public YVectorD output_texture = new YVectorD(0,0,0,0);

    /// <summary>
    /// Uses only x and y. ALen, BLen and CLen are the distances from the test point to C, A and B,
    /// and aLen, bLen and cLen are the sides AC, CB and BA. Example: A(0,0), B(4,0), C(0,3), point
    /// (1,1). The sides are 3, 5 and 4, p = 6, and SABC = sqrt(6*3*1*2) = 6. Sub-areas PCA 1.5, PAB
    /// 2 and PBC 2.5 give alpha 0.25 for B, beta 0.333 for C and gamma 0.417 for A.
    /// </summary>
    protected void Solve_V1 () {
        output_is_success = false;
        double alpha, beta, gamma;
        double ALen = Math.Sqrt((input_test_position.x - input_c_position.x)* (input_test_position.x - input_c_position.x) + (input_test_position.y - input_c_position.y)* (input_test_position.y - input_c_position.y));
        double BLen = Math.Sqrt((input_test_position.x - input_a_position.x)* (input_test_position.x - input_a_position.x) + (input_test_position.y - input_a_position.y)* (input_test_position.y - input_a_position.y));
        double CLen = Math.Sqrt((input_test_position.x - input_b_position.x)* (input_test_position.x - input_b_position.x) + (input_test_position.y - input_b_position.y)* (input_test_position.y - input_b_position.y));
        double aLen = Math.Sqrt((input_a_position.x - input_c_position.x) * (input_a_position.x - input_c_position.x) + (input_a_position.y - input_c_position.y)* (input_a_position.y - input_c_position.y));
        double bLen = Math.Sqrt((input_c_position.x - input_b_position.x)*(input_c_position.x - input_b_position.x)+ (input_c_position.y - input_b_position.y)* (input_c_position.y - input_b_position.y));
        double cLen = Math.Sqrt((input_b_position.x - input_a_position.x) * (input_b_position.x - input_a_position.x) + (input_b_position.y - input_a_position.y) * (input_b_position.y - input_a_position.y));
        double p = (aLen + bLen + cLen) * 0.5;
        // Math.Abs keeps rounding noise on a flat triangle from making the product negative and
        // Sqrt return NaN. A zero area stops at the next check, before the divisions below.
        double SABC = Math.Sqrt(Math.Abs(p * (p - aLen) * (p - bLen)* (p - cLen)));
        if(SABC <= 0) {  
            return;
        }
        p = ((ALen + BLen + aLen) * 0.5);
        alpha = Math.Sqrt(Math.Abs( p * (p - ALen) * (p - BLen) * (p - aLen))) / SABC;
        p = ((CLen + BLen + cLen) * 0.5);
        beta = Math.Sqrt(Math.Abs(p * (p - CLen) * (p - BLen) * (p - cLen))) / SABC;
        p = ((ALen + CLen + bLen) * 0.5);
        gamma = Math.Sqrt(Math.Abs(p * (p - ALen) * (p - CLen) * (p - bLen))) / SABC;
        // For a point inside, every pair of weights sums to at most 1; for a point outside, one
        // sub-area grows until some pair exceeds 1. On rejection, output_texture keeps whatever it
        // held before.
        if ( alpha + beta > 1f ) {
            return;
        }
        if ( alpha + gamma > 1f ) {
            return;
        }
        if ( gamma + beta > 1f) {
            return;
        }
        output_texture.x = (float) ((alpha * input_b_texture.x) + (beta * input_c_texture.x) + (gamma * input_a_texture.x));
        output_texture.y = (float) ( (alpha * input_b_texture.y) + (beta * input_c_texture.y) + (gamma * input_a_texture.y));
        output_is_success = true;   
    }

    /// <summary>
    /// Same area method with the conventional labels: alpha is area PBC for A, beta is area PCA for
    /// B and gamma is area PAB for C. A zero-length side rejects the triangle before any area is
    /// divided.
    /// </summary>
    protected void Solve_V2 () {
        double SABC, SABP, SACP, SBCP;
        double AB = YVectorD.Distance ( input_a_position, input_b_position );   
        double BC = YVectorD.Distance ( input_b_position, input_c_position );
        double CA = YVectorD.Distance ( input_c_position, input_a_position );
        if ( AB <= 0 || BC <= 0 || CA <= 0 ) {
            output_is_success = false;
            return;
        }
        double PA = YVectorD.Distance ( input_test_position, input_a_position );
        double PB = YVectorD.Distance ( input_test_position, input_b_position );
        double PC = YVectorD.Distance ( input_test_position, input_c_position );
        double  p = ( AB + BC + CA ) / 2.0; SABC = System.Math.Sqrt ( System.Math.Abs ( p * ( p - AB ) * ( p - BC ) * ( p - CA ) ) );
            p = ( PA + AB + PB ) / 2.0; SABP = System.Math.Sqrt ( System.Math.Abs ( p * ( p - PA )  * ( p - AB ) * ( p - PB ) ) );
            p = ( PB + BC + PC ) / 2.0; SBCP = System.Math.Sqrt ( System.Math.Abs ( p * ( p - PB )  * ( p - BC ) * ( p - PC ) ) );
            p = ( PC + CA + PA ) / 2.0; SACP = System.Math.Sqrt ( System.Math.Abs ( p * ( p - PC )  * ( p - CA ) * ( p - PA ) ) );
        // Compares unsigned sub-areas with the whole area: inside the triangle any two of them sum
        // to no more than SABC, while outside some pair exceeds it. There is no tolerance, so
        // rounding can reject a point lying on an edge.
        if ( SBCP + SACP > SABC || SACP + SABP > SABC || SABP + SBCP > SABC ) {  
            output_is_success = false;
            return;
        }
        double alpha = SBCP / SABC;
        double beta = SACP / SABC;
        double gamma = SABP / SABC;
        output_texture.x = (float) ((alpha * input_a_texture.x) + (beta * input_b_texture.x) + (gamma * input_c_texture.x));
        output_texture.y = (float) ((alpha * input_a_texture.y) + (beta * input_b_texture.y) + (gamma * input_c_texture.y));
        output_is_success = true;   
    }

    /// <summary>
    /// Like Solve_V2, but each pair of sub-areas may exceed SABC by expansion_factor. This is an
    /// absolute amount in area units that does not scale with the triangle. With the default 0.1
    /// and SABC 6, a pair summing to 6.08 still passes, and the weights then sum slightly above 1.
    /// </summary>
    protected void Solve_V3 ( double expansion_factor = 0.1 ) {
        double SABC, SABP, SACP, SBCP;
        double AB = YVectorD.Distance ( input_a_position, input_b_position );   
        double BC = YVectorD.Distance ( input_b_position, input_c_position );
        double CA = YVectorD.Distance ( input_c_position, input_a_position );
        if ( AB <= 0 || BC <= 0 || CA <= 0 ) {
            output_is_success = false;
            return;
        }
        double PA = YVectorD.Distance ( input_test_position, input_a_position );
        double PB = YVectorD.Distance ( input_test_position, input_b_position );
        double PC = YVectorD.Distance ( input_test_position, input_c_position );
        double  p = ( AB + BC + CA ) / 2.0; SABC = System.Math.Sqrt ( System.Math.Abs ( p * ( p - AB ) * ( p - BC ) * ( p - CA ) ) );
            p = ( PA + AB + PB ) / 2.0; SABP = System.Math.Sqrt ( System.Math.Abs ( p * ( p - PA )  * ( p - AB ) * ( p - PB ) ) );
            p = ( PB + BC + PC ) / 2.0; SBCP = System.Math.Sqrt ( System.Math.Abs ( p * ( p - PB )  * ( p - BC ) * ( p - PC ) ) );
            p = ( PC + CA + PA ) / 2.0; SACP = System.Math.Sqrt ( System.Math.Abs ( p * ( p - PC )  * ( p - CA ) * ( p - PA ) ) );
        if ( SBCP + SACP > SABC + expansion_factor || SACP + SABP > SABC + expansion_factor || SABP + SBCP > SABC + expansion_factor ) {  
            output_is_success = false;
            return;
        }
        double alpha = SBCP / SABC;
        double beta = SACP / SABC;
        double gamma = SABP / SABC;
        output_texture.x = (float) ((alpha * input_a_texture.x) + (beta * input_b_texture.x) + (gamma * input_c_texture.x));
        output_texture.y = (float) ((alpha * input_a_texture.y) + (beta * input_b_texture.y) + (gamma * input_c_texture.y));
        output_is_success = true;   
    }

    /// <summary>
    /// Same computation and tolerance as Solve_V3.
    /// </summary>
    protected void Solve_V4 ( double expansion_factor = 0.1 ) {
        double SABC, SABP, SACP, SBCP;
        double AB = YVectorD.Distance ( input_a_position, input_b_position );   
        double BC = YVectorD.Distance ( input_b_position, input_c_position );
        double CA = YVectorD.Distance ( input_c_position, input_a_position );
        if ( AB <= 0 || BC <= 0 || CA <= 0 ) {
            output_is_success = false;
            return;
        }
        double PA = YVectorD.Distance ( input_test_position, input_a_position );
        double PB = YVectorD.Distance ( input_test_position, input_b_position );
        double PC = YVectorD.Distance ( input_test_position, input_c_position );
        double  p = ( AB + BC + CA ) / 2.0; SABC = System.Math.Sqrt ( System.Math.Abs ( p * ( p - AB ) * ( p - BC ) * ( p - CA ) ) );
            p = ( PA + AB + PB ) / 2.0; SABP = System.Math.Sqrt ( System.Math.Abs ( p * ( p - PA )  * ( p - AB ) * ( p - PB ) ) );
            p = ( PB + BC + PC ) / 2.0; SBCP = System.Math.Sqrt ( System.Math.Abs ( p * ( p - PB )  * ( p - BC ) * ( p - PC ) ) );
            p = ( PC + CA + PA ) / 2.0; SACP = System.Math.Sqrt ( System.Math.Abs ( p * ( p - PC )  * ( p - CA ) * ( p - PA ) ) );
        if ( SBCP + SACP > SABC + expansion_factor || SACP + SABP > SABC + expansion_factor || SABP + SBCP > SABC + expansion_factor ) {  
            output_is_success = false;
            return;
        }
        double alpha = SBCP / SABC;
        double beta = SACP / SABC;
        double gamma = SABP / SABC;
        output_texture.x = (float) ((alpha * input_a_texture.x) + (beta * input_b_texture.x) + (gamma * input_c_texture.x));
        output_texture.y = (float) ((alpha * input_a_texture.y) + (beta * input_b_texture.y) + (gamma * input_c_texture.y));
        output_is_success = true;   
    }   

    /// <summary>
    /// Checks containment with Triangle_IsPositionInside_XY_Sides first. When the point coincides
    /// with a vertex in XY, it returns that vertex's texture unchanged. On any failure it sets
    /// output_texture to NaN instead of leaving the previous result.
    /// </summary>
    public void Solve_V5 () {
        if ( YVectorD.Triangle_IsPositionInside_XY_Sides (  input_test_position, input_a_position, input_b_position, input_c_position ) == false ) {
            output_is_success = false;
            output_texture = new YVectorD (double.NaN,double.NaN,double.NaN,double.NaN );
            return;
        }
        if ( input_test_position.is_The_Same_XY ( input_a_position ) ) {
            output_is_success = true;
            output_texture = input_a_texture;
            return;
        }
        if ( input_test_position.is_The_Same_XY ( input_b_position ) ) {
            output_is_success = true;
            output_texture = input_b_texture;
            return;
        }
        if ( input_test_position.is_The_Same_XY ( input_c_position ) ) {
            output_is_success = true;
            output_texture = input_c_texture;
            return;
        }
        double ALen, BLen, CLen;
        double aLen, bLen, cLen;
        double AB = YVectorD.Distance_XY ( input_a_position, input_b_position );   
        double BC = YVectorD.Distance_XY ( input_b_position, input_c_position );
        double CA = YVectorD.Distance_XY ( input_c_position, input_a_position );
        // Coincident vertices give a zero side and a zero area, so they are rejected here before
        // that area is used as a divisor.
        if ( AB <= 0 || BC <= 0 || CA <= 0 ) {
            output_is_success = false;
            output_texture = new YVectorD (double.NaN,double.NaN,double.NaN,double.NaN );
            return;
        }
        // The point distances use XY only, matching the side lengths.
        double   PA = YVectorD.Distance_XY(input_test_position,input_a_position);     
        double   PB = YVectorD.Distance_XY(input_test_position,input_b_position);     
        double   PC = YVectorD.Distance_XY(input_test_position,input_c_position);     
        // aLen first holds the semiperimeter of ABC and, after the Heron step, its area. ALen,
        // BLen and CLen do the same for the triangles PAB, PBC and PCA.
        aLen = (AB + BC + CA) / 2;
        ALen = (PA + AB + PB) / 2;
        BLen = (PB + BC + PC) / 2;
        CLen = (PC + CA + PA) / 2;
        aLen = Math.Sqrt(Math.Abs(aLen * (aLen - AB) * (aLen - BC) * (aLen - CA)));
        ALen = Math.Sqrt(Math.Abs(ALen * (ALen - PA) * (ALen - PB) * (ALen - AB)));
        BLen = Math.Sqrt(Math.Abs(BLen * (BLen - PB) * (BLen - PC) * (BLen - BC)));
        CLen = Math.Sqrt(Math.Abs(CLen * (CLen - PC) * (CLen - PA) * (CLen - CA)));
        // Each weight is the sub-area opposite a vertex over the whole area: PBC weights A, PCA
        // weights B and PAB weights C. The result keeps only x and y, with z and w set to 0.
        double alpha = BLen / aLen;
        double beta = CLen / aLen;
        double gamma = ALen / aLen;   
        output_texture = new YVectorD ( 
                ( alpha * input_a_texture.x) + ( beta * input_b_texture.x) + ( gamma * input_c_texture.x), 
                ( alpha * input_a_texture.y) + ( beta * input_b_texture.y) + ( gamma * input_c_texture.y),
                0, 0
                );
        output_is_success = true;   
    }
}
/// <summary>
/// Two four-component double vectors built from eight scalars; the first four go to primary and the
/// last four to secondary.
/// </summary>
public struct YVectorD_Pair {
    public YVectorD_Pair ( double x, double y, double z, double w, double xx, double yy, double zz, double ww ) {
        primary = new YVectorD(x,y,z,w);
        secondary = new YVectorD(xx,yy,zz,ww);
    }
    public YVectorD primary;
    public YVectorD secondary;
}
