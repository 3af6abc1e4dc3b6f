// The model as a solid white shape, placed by worldViewProjection.
float4x4 worldViewProjection;

float4 SolidVS(float4 pos : POSITION) : POSITION
{
    return mul(pos, worldViewProjection);
}

float4 SolidPS() : COLOR
{
    return float4(1, 1, 1, 1);
}

technique SolidObject
{
    pass P0
    {
        VertexShader = compile vs_2_0 SolidVS();
        PixelShader = compile ps_2_0 SolidPS();
    }
}
